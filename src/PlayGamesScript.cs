using UnityEngine;

public class PlayGamesScript : MonoBehaviour
{
    //Envía la puntuación al marcador de Play Games.
    public static void AddScoreToLeaderboard(string leaderboardId, long score)
    {
        // The result is ignored, and a failed report is never retried.
        Social.ReportScore(score, leaderboardId, success => { });
    }
}
