/*
 * xUnit tests drive the game scene by scene through Host.Run, or step Engine directly where a
 * single frame matters. Circle instantiates the circle prefab as the game would and steps once so
 * that its Start has run. MoveOnto then drops a circle onto a piece and steps a frame so the
 * overlap triggers. Angle and Turn read how far the pieces rotate, and FramesToNextCircle counts
 * frames until the game spawns a circle. Each assertion reads either the printed report or the
 * live objects and fields of the running scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, through the scenes that the start builds, then the rules they rest on.
// The engine's state is static, as Unity's is: the tests of this one class run one at a time, each from
// a fresh start with PlayerPrefs emptied.
public class JobTests
{
    public JobTests()
    {
        // The Menu reads the saved score as it loads, as the record test shows, so the file must
        // be gone before Host.Start.
        File.Delete(PlayerPrefs.file);
        Host.Start();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static GameScript Game() => Find("Fondo").GetComponent<GameScript>();

    // A circle as GameScript makes it, after its first frame.
    static GameObject Circle()
    {
        // Instantiate wakes the copy at once, but its Start, FixedUpdate and Update wait for the
        // Step that follows.
        var circle = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Circle"));
        Engine.Step();
        return circle;
    }

    // Names of circles that are removed after their first frame, before any reaches a piece.
    static IEnumerable<string> Circles(int count) => Enumerable.Range(0, count).Select(_ =>
    {
        var circle = Circle();
        // Destroy only queues the circle; it leaves the live list at the end of the next Step. Its
        // name was already set during the Step inside Circle.
        Object.Destroy(circle);
        return circle.name;
    }).ToList();

    static string MoveOnto(GameObject circle, string piece)
    {
        // The centres coincide, and even after one frame's move of about 1.2 they stay well within
        // 5 + 8 = 13, so the trigger fires in that same frame.
        circle.transform.position = Find(piece).transform.position;
        return Host.Run("wait 1");
    }

    static int FramesToNextCircle()
    {
        int frames = 0;
        // A fresh copy still carries the name "Circle(Clone)" from Engine.Copy until its Start
        // runs in the next Step. This therefore catches the frame in which the circle is made.
        do { Engine.Step(); frames++; } while (!Engine.live.Any(o => o.name == "Circle(Clone)"));
        return frames;
    }

    static double Angle(string piece)
    {
        Vector3 p = Find(piece).transform.position;
        // Atan2(x, y) measures from the +y axis, clockwise positive: (0, 33) gives 0 and (33, 0)
        // gives π/2.
        return System.Math.Atan2(p.x, p.y);
    }

    static double Turn(string command)
    {
        double before = Angle("Red");
        Host.Run(command);
        // The remainder wraps the difference into [-π, π], so a turn across the seam still reads
        // as a small step.
        return System.Math.IEEERemainder(Angle("Red") - before, 2 * System.Math.PI);
    }

    [Fact]
    public void PlayButtonPulsesBetween400And600()
    {
        var play = (RectTransform)Find("Play").transform;
        var widths = new List<float>();
        for (int i = 0; i < 200; i++)
        {
            Engine.Step();
            widths.Add(play.rect.width);
        }
        // The width moves by 10 every other frame, from 500 at first.
        Assert.Equal(new float[] { 500, 490, 490, 480 }, widths.Take(4));
        Assert.Equal((400f, 600f), (widths.Min(), widths.Max()));
        Assert.All(widths.Zip(widths.Skip(1), (a, b) => b - a), d => Assert.Contains(d, new float[] { -10, 0, 10 }));
    }

    [Fact]
    public void PlayOpensTheGame() => Assert.StartsWith("scene Game\n", Host.Run("click Play"));

    [Fact]
    public void BackLeavesAGameForTheMenuAndQuitsFromTheMenu()
    {
        Host.Run("click Play");
        string menu = Host.Run("back");
        Assert.StartsWith("scene Menu\n", menu);
        Assert.DoesNotContain("quit", menu);
        // The second back comes from the Menu and quits, which Run prints last.
        Assert.EndsWith("quit\n", Host.Run("back"));
    }

    [Fact]
    public void MenuShowsTheScoreAndKeepsAndReportsOnlyANewRecord()
    {
        PlayerPrefs.SetInt("score", 7);
        Host.Start();
        Assert.Equal(("7", "Record: 7"), (TextOf("Score"), TextOf("Record")));
        Assert.Equal(("LEADERBOARD_ID_PLACEHOLDER", 7L), Social.reports.Last());

        int reports = Social.reports.Count;
        PlayerPrefs.SetInt("score", 3);
        Host.Start();
        Assert.Equal(("3", "Record: 7"), (TextOf("Score"), TextOf("Record")));
        // A score of 3, below the record of 7, leaves both the record and the leaderboard
        // unchanged.
        Assert.Equal(reports, Social.reports.Count);
    }

    [Fact]
    public void SoundButtonSwitchesTheOneMusicAndTheChoiceIsKept()
    {
        Assert.Contains("  Music (0, 0, 0) plays music\n", Host.Run("click Play"));
        Host.Run("back");
        string off = Host.Run("click Sound");
        // The Menu built another Music object on return, yet only one stays live.
        Assert.Single(Engine.live, o => o.name == "Music");
        Assert.Contains("  Sound (0, 0, 0) sprite music-off\n", off);
        Assert.Contains("  Music (0, 0, 0)\n", off);

        // The restart keeps the prefs file, so the music choice of off survives it.
        Host.Start();
        Assert.Contains("  Music (0, 0, 0)\n", Host.Run("wait 1"));
        string on = Host.Run("click Sound");
        Assert.Contains("  Sound (0, 0, 0) sprite music-on\n", on);
        Assert.Contains("  Music (0, 0, 0) plays music\n", on);
    }

    [Fact]
    public void CoinSoundsOnACatchAndFailAtGameOver()
    {
        Host.Run("click Play");
        Game().canBeBlack = false;
        Assert.Contains("heard coin", MoveOnto(Circle(), "Red"));
        Game().canBeBlack = true;
        Assert.Contains("heard fail", MoveOnto(Circle(), "Red"));
        Assert.Single(Engine.live, o => o.name == "AudioObject");
    }

    [Fact]
    public void CameraMovesBackSoANineWidePlaneFillsTheScreen() =>
        Assert.Equal(-(9.0 * 1920 / 1080) / (2 * System.Math.Tan(System.Math.PI / 6)), Find("Main Camera").transform.position.z, 3);

    [Fact]
    public void ACircleComesEvery750MsLessOneAPointDownTo500()
    {
        Host.Run("click Play");
        // 750 ms at 0.02 s a frame is 37.5 frames, so the circle appears in frame 38. After 300
        // points, 750 - 300 = 450 falls below the floor of 500 ms, which gives 25 frames.
        Assert.Equal(38, FramesToNextCircle());
        for (int i = 0; i < 300; i++) Game().setPoint();
        Assert.Equal("300", TextOf("Marker"));
        Assert.Equal(25, FramesToNextCircle());
    }

    [Fact]
    public void CirclesTakeTheirColourAndCrossTheScreen()
    {
        Host.Run("click Play");
        var black = Circle();
        Assert.Equal("CBlack", black.name);
        float y = black.transform.position.y;
        // A black circle starts 100 from the middle and moves 1.2 toward it each frame, so after
        // its first frame |y| = 98.8.
        Assert.Equal(100 - 1.2, System.Math.Abs(y), 3);
        Engine.Step();
        Assert.Equal(y - System.Math.Sign(y) * 1.2, black.transform.position.y, 3);

        Game().canBeBlack = false;
        var red = Circle();
        Assert.Equal("CRed", red.name);
        Assert.Equal(((GameObject)Resources.Load("Prefabs/Red")).GetComponent<SpriteRenderer>().color, red.GetComponent<SpriteRenderer>().color);
        Vector3 start = red.transform.position;
        Engine.Step();
        Assert.InRange(System.Math.Abs(start.x), 0, 40);
        // A coloured circle starts within 40 of the middle in x and crosses at 1.0 to 1.4 a frame
        // toward y = 0.
        Assert.InRange(-System.Math.Sign(start.y) * (red.transform.position.y - start.y), 1.0, 1.4);
        // Placing it 100.5 out on the far side, the side it is heading to, removes it in the next
        // frame.
        red.transform.position = new Vector3(0, -System.Math.Sign(start.y) * 100.5f, 0);
        Engine.Step();
        Assert.DoesNotContain(red, Engine.live);
    }

    [Fact]
    public void FingerTurnsThePiecesFasterUntilLetGoAndNotFromTheMiddle()
    {
        Host.Run("click Play");
        Assert.Equal(33, Find("Red").transform.position.y, 3);
        Assert.Equal(2 * System.Math.PI / 3, System.Math.IEEERemainder(Angle("Yellow") - Angle("Red"), 2 * System.Math.PI), 2);
        // A touch at x 540, half of Screen.width, turns nothing. At 900 the pieces turn 0.04 rad
        // in the first frame, which rises to 0.08 after 61 held frames. One frame without a touch
        // brings it back to 0.04–0.045, and a touch left of the middle turns -0.04.
        Assert.Equal(0, Turn("touch 540 5"), 5);
        Assert.Equal(0.04, Turn("touch 900 1"), 4);
        Host.Run("touch 900 60");
        Assert.Equal(0.08, Turn("touch 900 1"), 4);
        Host.Run("wait 1");
        Assert.InRange(Turn("touch 900 1"), 0.04, 0.045);
        Assert.Equal(-0.04, Turn("touch 100 1"), 4);
    }

    [Fact]
    public void ACircleOfThePiecesColourScoresAndABlackOneEndsTheGame()
    {
        Host.Run("click Play");
        Game().canBeBlack = false;
        var red = Circle();
        // On the Blue piece the red circle stays, and the marker stays at 0.
        MoveOnto(red, "Blue");
        Assert.Contains(red, Engine.live);
        Assert.Equal("0", TextOf("Marker"));
        MoveOnto(red, "Red");
        Assert.DoesNotContain(red, Engine.live);
        Assert.Equal("1", TextOf("Marker"));
        Game().canBeBlack = true;
        Assert.StartsWith("scene Menu\n", MoveOnto(Circle(), "Yellow"));
    }

    [Fact]
    public void GameOverSavesTheScoreAndEveryFifthGameShowsAnAd()
    {
        var ads = new List<bool>();
        for (int game = 1; game <= 6; game++)
        {
            Host.Run("click Play");
            Game().setPoint();
            string menu = MoveOnto(Circle(), "Red");
            Assert.StartsWith("scene Menu\n", menu);
            ads.Add(menu.Contains("ad shown"));
        }
        // Across six games only the fifth game over shows an ad.
        Assert.Equal(new[] { false, false, false, false, true, false }, ads);
        Assert.Equal("1", TextOf("Score"));
    }

    [Fact]
    public void CircleColoursFollowThePointsInBandsOfFifty()
    {
        Host.Run("click Play");
        var game = Game();
        game.canBeBlack = false;
        string[] Colours(int points, int count)
        {
            game.points = points;
            return Circles(count).Distinct().OrderBy(n => n).ToArray();
        }
        // With 10 points every circle is blue, with 20 yellow, and with 50 red. With 30 points,
        // thirty draws produce all three colours.
        Assert.Equal(new[] { "CBlue" }, Colours(10, 1));
        Assert.Equal(new[] { "CYellow" }, Colours(20, 1));
        Assert.Equal(new[] { "CBlue", "CRed", "CYellow" }, Colours(30, 30));
        Assert.Equal(new[] { "CRed" }, Colours(50, 1));
    }

    [Fact]
    public void BlackChanceAndSideFollowTheBlacksOnScreen()
    {
        Host.Run("click Play");
        var game = Game();
        // With thirty of type 1 on screen, no black comes in twenty circles.
        game.blackTypes[0] = 30;
        Assert.DoesNotContain("CBlack", Circles(20));

        // Type 1 comes down on the left, 4 up on the right; 2 down on the right, 3 up on the left.
        for (int i = 0; i < 12; i++)
        {
            int type = i % 2 == 0 ? 1 : 2;
            game.blackTypes = new int[4];
            game.blackTypes[type - 1] = 1;
            GameObject black;
            do black = Circle(); while (black.name != "CBlack");
            Object.Destroy(black);
            Vector3 p = black.transform.position;
            Assert.True(p.y > 0 == (type == 1 ? p.x <= 0 : p.x >= 0));
            // Type 1 is paired with type 4, and type 2 with type 3. The sum is at least 2 because
            // the new black was counted on top of the one already set.
            Assert.True(game.blackTypes[type - 1] + game.blackTypes[4 - type] >= 2);
        }
    }

    [Fact]
    public void AfterFifteenBlacksNoneComesUntilTheScreenIsClear()
    {
        Host.Run("click Play");
        var game = Game();
        // Fourteen blacks still allow another, but the fifteenth forbids it. Taking fourteen away
        // still forbids it; only when the last is gone is the next circle black.
        for (int i = 0; i < 14; i++) game.setBlack(1, 1);
        Assert.True(game.getCanBeBlack());
        game.setBlack(4, 1);
        Assert.False(game.getCanBeBlack());
        for (int i = 0; i < 14; i++) game.setBlack(1, -1);
        Assert.False(game.getCanBeBlack());
        game.setBlack(4, -1);
        Assert.Equal("CBlack", Circle().name);
    }
}
