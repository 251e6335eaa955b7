// Stand-in for the Unity engine, not Unity itself: only the members that the game's scripts (src/)
// and the start (example/) call, each doing what Unity does with it, and a frame loop (Engine) that
// the host steps. No rendering, sound or device: what they would show is kept here to be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }
        /// <summary>
        /// Unity's Destroy also takes a component and removes just that component; this stub casts
        /// to GameObject, so a component throws InvalidCastException. A destroyed object here also
        /// never compares equal to null, and no OnDestroy is sent, unlike Unity.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        /// <summary>
        /// Unity also clones a lone component; here only a GameObject can be copied, and anything
        /// else throws InvalidCastException.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.live.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            if (component is Transform && components.Count > 0) components[0] = component;
            else components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.live.FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.live.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject copy)
        {
            var component = (Component)MemberwiseClone();
            component.gameObject = copy;
            return component;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public struct Rect
    {
        public float width;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// Unity's float Range can return the maximum. NextDouble stays below 1, so this one never
        /// does.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
    }

    public class SpriteRenderer : Component { public Color color; }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    /// <summary>
    /// Unity's Collider2D is abstract and has no radius. Here every collider is a circle of this
    /// radius, and there is no isTrigger: any overlap where one side has a Rigidbody2D is sent as
    /// OnTriggerEnter2D.
    /// </summary>
    public class Collider2D : Component { public float radius; }
    public class Rigidbody2D : Component { }

    public class AudioSource : Component
    {
        // Each clip started, for the host to tell what is heard.
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public bool isPlaying;
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    // A phone held upright.
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 0.02 s, where Unity gives the last frame's time. Step also sends
        /// FixedUpdate exactly once per frame, where Unity may run it zero or several times.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape }

    public struct Touch { public Vector2 position; }

    // Set by the host for each frame.
    public static class Input
    {
        public static KeyCode? keyDown;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    // Kept in a small file beside the program, as an app's data on a phone, so they survive a restart.
    public static class PlayerPrefs
    {
        public static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, int> Read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// A path that was never registered throws KeyNotFoundException here, where Unity's
        /// Resources.Load returns null.
        /// </summary>
        public static Object Load(string path) => assets[path];
    }

    // Unity's leaderboard call; the Play Games stand-in behind it keeps each report, so that it can be seen.
    public static class Social
    {
        public static readonly List<(string board, long score)> reports = new List<(string, long)>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reports.Add((board, score));
            // The callback always receives true here, while a real report can fail.
            callback(true);
        }
    }

    // The host's side: the scenes it registers and the frames it steps, in the order of Unity's player loop.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> live = new List<GameObject>();
        public static string scene;
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        internal static string pending;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // A fresh start of the program: what was built before (the prefabs) stays out of the scene.
        public static void Start(string firstScene)
        {
            live.Clear();
            doomed.Clear();
            touching.Clear();
            Application.hasQuit = false;
            Load(firstScene);
        }

        public static void Step()
        {
            StartNew();
            foreach (var b in Behaviours()) Send(b, "FixedUpdate");
            Triggers();
            foreach (var b in Behaviours()) Send(b, "Update");
            Sweep();
            if (pending != null) Load(pending);
        }

        internal static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
            Wake(copy);
            return copy;
        }

        static void Load(string name)
        {
            live.RemoveAll(o => !o.kept);
            scene = name;
            pending = null;
            scenes[name]();
            foreach (var o in live.ToList()) Wake(o);
            // What the new scene destroys in Awake is gone, and it has started, before it is first shown.
            Sweep();
            StartNew();
        }

        static void Sweep()
        {
            live.RemoveAll(doomed.Contains);
            doomed.Clear();
        }

        static void StartNew()
        {
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Wake(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awake))
            {
                b.awake = true;
                Send(b, "Awake");
            }
        }

        static List<MonoBehaviour> Behaviours() => live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // OnTriggerEnter2D to both sides when two colliders begin to overlap, one of them with a Rigidbody2D.
        static void Triggers()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = live.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Math.Sqrt((p.x - q.x) * (p.x - q.x) + (p.y - q.y) * (p.y - q.y)) < a.radius + b.radius
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
            touching = now;
        }

        static void Trigger(Collider2D to, Collider2D other)
        {
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>()) Send(b, "OnTriggerEnter2D", other);
        }

        // Unity sends its messages to public and private methods alike.
        static void Send(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene that the host registered under that name, built at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }
}
