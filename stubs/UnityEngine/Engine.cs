// A plain stand-in for Unity's engine, written from the scripts' calls and Unity's documented
// behaviour, not from Unity's code: the frame loop, scenes, input and time. What a player would
// see or hear is printed, one line each, beginning with Time.time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour who, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double now;
        internal static bool building;
        public static bool quit;

        public static void Say(string line) => Console.WriteLine($"[{now:0.00}] {line}");

        /// <summary>Starts a new game at time 0 in the named scene.</summary>
        public static void Open(string scene)
        {
            now = 0;
            quit = false;
            Input.Hold(new string[0]);
            SceneManager.Build(scene);
        }

        /// <summary>
        /// One frame of 0.02 s with these keys and buttons held: Awake and Start for behaviours added
        /// since the last frame, FixedUpdate, the physics step, the Invokes that are due, Update, and
        /// last the scene load that was asked for.
        /// </summary>
        public static void Frame(IEnumerable<string> held)
        {
            now += Time.fixedDeltaTime;
            Input.Hold(held);
            var started = fresh.ToList();
            fresh.Clear();
            started.ForEach(b => b.Send("Awake"));
            started.ForEach(b => b.Send("Start"));
            objects.ToList().ForEach(o => o.Send("FixedUpdate"));
            Physics2D.Step();
            foreach (var due in invokes.Where(i => i.due <= now + 1e-6).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(due);
                due.who.Call(due.method);
            }
            objects.ToList().ForEach(o => o.Send("Update"));
            SceneManager.Apply();
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode { RightArrow, LeftArrow, Escape }

    /// <summary>Keys and buttons go by name; a press or a release counts in the frame where it happens.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = held;

        internal static void Hold(IEnumerable<string> keys)
        {
            before = held;
            held = new HashSet<string>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString());
        public static bool GetKeyDown(string name) => held.Contains(name) && !before.Contains(name);
        public static bool GetButtonDown(string name) => GetKeyDown(name);
        public static bool GetButtonUp(string name) => before.Contains(name) && !held.Contains(name);
        public static float GetAxisRaw(string axis) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Say($"{message}");
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Say("quits");
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>The example registers how each scene is built; a load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        public static void Register(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string name) => pending = name;

        internal static void Apply()
        {
            if (pending == null) return;
            Engine.Say("loads " + pending);
            Build(pending);
        }

        internal static void Build(string name)
        {
            pending = null;
            active = name;
            Engine.objects.Clear();
            Engine.fresh.Clear();
            Engine.invokes.Clear();
            Physics2D.touching.Clear();
            Engine.building = true;
            builders[name]();
            Engine.building = false;
        }
    }
}
