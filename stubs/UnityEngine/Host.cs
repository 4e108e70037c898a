// Stand-in for the Unity player: the scene, the player loop driven by the host (Host.Frame) and
// the host-fed devices (touch, tilt, screen), plus Time, Input, Screen, Resources, PlayerPrefs,
// JsonUtility, Application and Debug with Unity's documented behaviour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>What the phone and the engine do around the game: not a Unity API.</summary>
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static float fixedTime;
        internal static int frameCount;
        internal static float realTime;

        /// <summary>The first finger on the screen, in pixels from the bottom left; null when none.</summary>
        public static Vector2? touch;
        public static Vector3 acceleration;

        /// <summary>Registers an asset (a prefab) that Resources.Load finds under path; it leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                roots.Remove(go);
            }
            assets[path] = asset;
        }

        internal static Object Asset(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        /// <summary>Runs one frame of dt seconds: Start, FixedUpdate every 0.02 s of scaled time with 2D triggers, Update, tweens, coroutines, LateUpdate.</summary>
        public static void Frame(float dt = 0.02f)
        {
            frameCount++;
            realTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Broadcast(null);
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Triggers();
                Time.deltaTime = frameDelta;
            }
            Broadcast(null);
            Broadcast("Update");
            DG.Tweening.DOTween.Tick();
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.frame < frameCount && Time.time >= c.wakeTime - 1e-5f)
                {
                    c.Step();
                }
            }
            Broadcast("LateUpdate");
        }

        public static void Run(float seconds)
        {
            for (float t = 0.02f; t <= seconds + 1e-4f; t += 0.02f)
            {
                Frame();
            }
        }

        /// <summary>The player quits: OnApplicationQuit everywhere, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in Live(true))
            {
                b.Send("OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        /// <summary>Empties the scene, the assets, the tweens and the clock, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList())
            {
                Object.Destroy(go);
            }
            roots.Clear();
            assets.Clear();
            coroutines.Clear();
            touching.Clear();
            DG.Tweening.DOTween.Reset();
            Time.timeScale = 1;
            Time.time = fixedTime = realTime = 0;
            touch = null;
            acceleration = Vector3.zero;
        }

        static IEnumerable<Behaviour> Live(bool all = false) =>
            roots.ToList().SelectMany(r => r.transform.Tree()).SelectMany(t => t.gameObject.components.OfType<Behaviour>())
                .Where(b => all ? b.awoken : b.onEnabled).ToList();

        /// <summary>Null runs the pending Starts; a message goes to every started, enabled behaviour.</summary>
        static void Broadcast(string message)
        {
            foreach (Behaviour b in Live())
            {
                if (!b.onEnabled)
                {
                    continue;
                }
                if (message == null && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                else if (message != null && b.started)
                {
                    b.Send(message);
                }
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Transform t in go.transform.Tree(true).ToList())
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    Refresh(b);
                }
            }
        }

        /// <summary>Sends Awake on first activation in the scene, then OnEnable or OnDisable as the state changes.</summary>
        internal static void Refresh(Behaviour b)
        {
            if (Active(b) && !b.awoken)
            {
                b.awoken = true;
                b.Send("Awake");
            }
            bool active = Active(b), wanted = active && b.enabled;
            if (wanted && !b.onEnabled)
            {
                b.onEnabled = true;
                b.Send("OnEnable");
            }
            else if (!wanted && b.onEnabled)
            {
                b.onEnabled = false;
                if (!active)
                {
                    coroutines.RemoveAll(c => c.owner == b);
                }
                b.Send("OnDisable");
            }
        }

        static bool Active(Behaviour b)
        {
            if (b.destroyed || b.gameObject == null || b.gameObject.destroyed || !b.gameObject.activeInHierarchy)
            {
                return false;
            }
            Transform root = b.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            return roots.Contains(root.gameObject);
        }

        /// <summary>OnTriggerEnter2D, once, to both objects when a collider starts to overlap a trigger.</summary>
        static void Triggers()
        {
            List<Collider2D> colliders = Live().OfType<Collider2D>().ToList();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2) || !p.Item1.Overlaps(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // No Rigidbody2D is needed for the pair here, unlike Unity, where trigger
                    // messages need one on at least one of the two objects. OnTriggerStay2D and
                    // OnTriggerExit2D are never sent.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && !touching.Contains((a, b)) && a.Overlaps(b))
                    {
                        touching.Add((a, b));
                        foreach (Behaviour s in a.gameObject.components.OfType<Behaviour>().ToList())
                        {
                            s.Send("OnTriggerEnter2D", b);
                        }
                        foreach (Behaviour s in b.gameObject.components.OfType<Behaviour>().ToList())
                        {
                            s.Send("OnTriggerEnter2D", a);
                        }
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 and cannot be set, unlike Unity, where fixedDeltaTime is settable.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static int touchCount => Host.touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored, so every index gives the one finger. Unity throws for an index at
        /// or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = Host.touch.Value };
        public static Vector3 acceleration => Host.acceleration;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1920 by 1080 in this stub, where Unity reports the real screen
        /// size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>A registered asset, a blank placeholder sound, or a text file under the output's Resources/ folder; null when missing.</summary>
        public static Object Load(string path, Type type)
        {
            Object asset = Host.Asset(path);
            if (asset != null)
            {
                return type.IsInstanceOfType(asset) ? asset : (asset as GameObject)?.GetComponent(type);
            }
            if (type == typeof(AudioClip))
            {
                // Any missing sound gives a new blank clip here, where Unity's Resources.Load
                // returns null when no asset exists at the path.
                return new AudioClip { name = Path.GetFileName(path) };
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null || !type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath; written by Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        /// <summary>
        /// System.Text.Json also writes public read-write properties. Unity's JsonUtility writes
        /// only serialized fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// This is always LinuxPlayer, where Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>Settable here so that tests and runs can keep their saves apart.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
    }

    /// <summary>Logs go to Player.log under persistentDataPath, as on a device; exceptions also to stderr.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
            Log(exception);
        }
    }
}
