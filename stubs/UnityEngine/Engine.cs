// Plain stand-in for the Unity engine: the frame loop, coroutines, scene loading, time, input and
// the small static services the scripts call. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int pendingLevel = -1;
        static int frame;
        internal static float time;
        public static bool quit { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>The objects not destroyed, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        /// <summary>Forgets every object, coroutine, scene, key and saved preference.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            scenes.Clear();
            keys.Clear();
            PlayerPrefs.values.Clear();
            pendingLevel = -1;
            frame = 0;
            time = 0;
            quit = false;
            Application.loadedLevelName = null;
        }

        public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds scene index.</summary>
        public static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => !Root(o).kept)) o.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
            Application.loadedLevelName = scenes[index].name;
            scenes[index].build();
        }

        static GameObject Root(GameObject o)
        {
            return o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
        }

        /// <summary>The key counts as pressed in the next frame.</summary>
        public static void Press(KeyCode key) { keys.Add(key); }

        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> live = objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started).ToList())
                if (Alive(b)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in live) if (Alive(b)) Send(b, "Update");
            // FixedUpdate runs exactly once per frame, after Update. Unity runs it zero or more
            // times per frame on its own fixed timestep, before Update.
            foreach (MonoBehaviour b in live) if (Alive(b)) Send(b, "FixedUpdate");
            foreach (Routine r in routines.ToList())
                if (Alive(r.owner) && frame > r.frame && time >= r.until - 0.0001f) Advance(r);
            routines.RemoveAll(r => !Alive(r.owner));
            objects.RemoveAll(o => o.destroyed);
            foreach (GameObject o in objects) o.components.RemoveAll(c => c.destroyed);
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
            keys.Clear();
        }

        static bool Alive(Component c)
        {
            return !c.destroyed && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
        }

        internal static void Enable(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.destroyed) Send(c, "OnEnable");
        }

        /// <summary>Calls a script's message by name, public or private, as the engine does; an
        /// exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            (Type, string) key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("exception in " + message + ": " + e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log("exception in a coroutine: " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds, so 50 steps make one simulated second. Unity's deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    /// <summary>
    /// Only three keys exist here; Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { Backspace, Escape, R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }
        public static void Quit() { Engine.quit = true; }
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }
}
