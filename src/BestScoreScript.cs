using UnityEngine;
using UnityEngine.UI;

public class BestScoreScript : MonoBehaviour
{
    public Text scoreTxt;
    public Text recordTxt;
    int score;
    int record;

    // Start is called before the first frame update
    void Start()
    {
        // "score" holds the last finished game, written by GameScript.gameOver.
        score = PlayerPrefs.GetInt("score", 0);
        record = PlayerPrefs.GetInt("record", 0);
        scoreTxt.text = score + "";
        recordTxt.text = "Record: " + record;
        // Only a new record is saved and sent to the leaderboard.
        if (score > record)
        {
            PlayerPrefs.SetInt("record", score);
            recordTxt.text = "Record: " + score;
            //Llamada a la API de Play Games para actualizar el récord
            PlayGamesScript.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", score);
        }
    }
}
