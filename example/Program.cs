// The start: does the host's part that Unity does for the game, on the stand-in in stubs/: the two
// scenes and the four prefabs that the scripts name (sprites and clips are blank placeholders with
// names), the frames, and the player's input from typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

// Host.Start builds the prefabs and loads the Menu scene. Each typed line then runs as one
// command, and its report is printed before the next line is read.
Host.Start();
string line;
// The loop ends when a frame has called Application.Quit, as a back press in the menu does, or
// when ReadLine returns null at the end of input.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
    Console.Write(Host.Run(line));

public static class Host
{
    /// <summary>
    /// The keys name the coloured prefabs ("Prefabs/Red" and so on) and the pieces. Coloured and
    /// Piece look their colour up here, so a name that is not a key throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, Color> colours = new Dictionary<string, Color>
    {
        ["Red"] = new Color(1, 0, 0, 1), ["Yellow"] = new Color(1, 0.92f, 0.016f, 1), ["Blue"] = new Color(0, 0, 1, 1),
    };
    // The buttons' OnClick, as the Menu scene wires them.
    static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();

    public static void Start()
    {
        // The prefabs are built before Engine.Start, which empties the live list. They therefore
        // exist only in Resources.assets and reach a scene through Resources.Load and Instantiate.
        foreach (string colour in colours.Keys) Resources.assets["Prefabs/" + colour] = Coloured(colour);
        var circle = new GameObject("Circle");
        circle.AddComponent<SpriteRenderer>();
        // The circle's radius of 5 against a piece's radius of 8 means Engine.Triggers fires once
        // their centres are closer than 13. The circle has no Rigidbody2D, so two circles never
        // trigger each other; a circle and a piece do, because the piece carries one.
        circle.AddComponent<Collider2D>().radius = 5;
        circle.AddComponent<CircleScript>();
        Resources.assets["Prefabs/Circle"] = circle;
        // Engine.Load calls these builders on every load, after removing the objects not kept, so
        // each visit to a scene builds its objects anew.
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Game"] = Game;
        Engine.Start("Menu");
    }

    static void Menu()
    {
        MainCamera();
        var audio = new GameObject("AudioObject") { tag = "audio" };
        var effects = audio.AddComponent<AudioScript>();
        effects.MusicSource = audio.AddComponent<AudioSource>();
        // Each public AudioClip field gets a clip named after the field, without its first five
        // characters and in lower case. A field named soundCoin, for example, gives "coin", which
        // Run then prints as "heard coin". A field name shorter than five characters would throw
        // ArgumentOutOfRangeException.
        foreach (var field in typeof(AudioScript).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(effects, new AudioClip { name = field.Name.Substring(5).ToLower() });

        var sound = new GameObject("Sound");
        var music = new GameObject("Music") { tag = "music" };
        var background = music.AddComponent<BackgroundMusicScript>();
        background.music = music.AddComponent<AudioSource>();
        background.music.clip = new AudioClip { name = "music" };
        background.soundButton = sound;
        // The chained assignment gives the Image and spriteMusicOn the same Sprite, so the button
        // starts out showing music-on.
        background.spriteMusicOn = sound.AddComponent<Image>().sprite = new Sprite { name = "music-on" };
        background.spriteMusicOff = new Sprite { name = "music-off" };
        // Each Menu load overwrites this entry with the newest object's method. Run calls it only
        // while an object named Sound is live.
        clicks["Sound"] = background.stopStartMusic;

        var play = new GameObject("Play");
        // AddComponent puts the RectTransform in place of the Transform at components[0], so
        // transform stays the RectTransform that Run and the tests cast. Its width starts at 500.
        play.AddComponent<RectTransform>().sizeDelta = new Vector2(500, 200);
        clicks["Play"] = play.AddComponent<ButtonPlayScript>().LoadScene;

        var record = new GameObject("Record");
        var best = record.AddComponent<BestScoreScript>();
        best.scoreTxt = new GameObject("Score").AddComponent<Text>();
        best.recordTxt = record.AddComponent<Text>();
    }

    static void Game()
    {
        MainCamera();
        var marker = new GameObject("Marker").AddComponent<Text>();
        marker.text = "0";
        new GameObject("Fondo").AddComponent<GameScript>().marker = marker;
        var pieces = new GameObject("Pieces").AddComponent<MoveScript>();
        pieces.rojo = Piece("Red");
        pieces.amarillo = Piece("Yellow");
        pieces.azul = Piece("Blue");
        new GameObject("AdmobManager").AddComponent<IntersticialScript>();
    }

    static void MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraSize>();
    }

    static GameObject Coloured(string colour)
    {
        var sprite = new GameObject(colour);
        sprite.AddComponent<SpriteRenderer>().color = colours[colour];
        return sprite;
    }

    static GameObject Piece(string colour)
    {
        var piece = Coloured(colour);
        // A radius and a Rigidbody2D on every piece let Engine.Triggers report a circle reaching
        // it.
        piece.AddComponent<Collider2D>().radius = 8;
        piece.AddComponent<Rigidbody2D>();
        return piece;
    }

    // Runs one typed command and returns what the screen shows and what is heard after it.
    public static string Run(string command)
    {
        // An empty line gives a null first word, which falls to the help text. "wait" without a
        // number throws IndexOutOfRangeException, and a word that is not a number throws
        // FormatException.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // These counts are taken before the frames run, so the end of the report lists only the
        // scores and ads of this command.
        int reports = Social.reports.Count, ads = InterstitialAd.shown;
        // Clearing the list first means the "heard" lines name only the clips started during this
        // command.
        AudioSource.played.Clear();
        switch (words.FirstOrDefault())
        {
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "touch":
                // The finger rests at x and mid-height (y 960) for N frames, then is lifted.
                // "touch 900 60", for example, holds (900, 960) for 60 frames.
                Input.touches = new[] { new Touch { position = new Vector2(int.Parse(words[1]), Screen.height / 2) } };
                Frames(int.Parse(words[2]));
                Input.touches = new Touch[0];
                break;
            case "back":
                // Escape is down for exactly one frame, so GetKeyDown is true in one Update pass
                // only.
                Input.keyDown = KeyCode.Escape;
                Frames(1);
                Input.keyDown = null;
                break;
            // A click with no name falls to the help text. An unknown or absent name still steps
            // one frame.
            case "click" when words.Length > 1:
                if (GameObject.Find(words[1]) != null && clicks.TryGetValue(words[1], out Action click)) click();
                Frames(1);
                break;
            default:
                return "commands: wait N | touch X N | back | click Play | click Sound\n";
        }

        var screen = new StringBuilder($"scene {Engine.scene}\n");
        foreach (var o in Engine.live)
        {
            Vector3 p = o.transform.position;
            // Positions are printed with an invariant culture, x and y to one decimal and z to
            // two. A value such as -13.856 prints as -13.86, and a whole number such as 0 prints
            // as "0".
            screen.Append(FormattableString.Invariant($"  {o.name} ({p.x:0.#}, {p.y:0.#}, {p.z:0.##})"));
            if (o.GetComponent<Text>() is Text text) screen.Append($" text \"{text.text}\"");
            if (o.GetComponent<Image>() is Image image) screen.Append($" sprite {image.sprite.name}");
            if (o.transform is RectTransform rect) screen.Append($" width {rect.rect.width}");
            if (o.GetComponent<AudioSource>() is AudioSource source && source.isPlaying) screen.Append($" plays {source.clip.name}");
            screen.AppendLine();
        }
        foreach (var clip in AudioSource.played) screen.AppendLine($"heard {clip.name}");
        foreach (var (board, score) in Social.reports.Skip(reports)) screen.AppendLine($"leaderboard {board} {score}");
        for (int i = ads; i < InterstitialAd.shown; i++) screen.AppendLine("ad shown");
        // The quit line always comes last, after the scene, sounds, scores and ads.
        if (Application.hasQuit) screen.AppendLine("quit");
        return screen.ToString();
    }

    static void Frames(int count)
    {
        // Once a frame has quit, no further frames run, even if more were asked for.
        for (int i = 0; i < count && !Application.hasQuit; i++) Engine.Step();
    }
}
