// Stand-in for the Unity engine's player loop and its small services (Time, Application, Debug,
// Gizmos, PlayerPrefs). It is not Unity. Engine is the stand-in's own entry: the example and the
// tests build a scene in code, then call Frame or Run to step it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroying = new List<GameObject>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static List<Routine> routines = new List<Routine>();

        // Seconds since the scene started, as of the current frame.
        public static double time;
        static int frameCount;
        // Set by Application.Quit; Run stops there.
        public static bool quit;

        // Starts an empty scene.
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            invokes.Clear();
            routines.Clear();
            Physics2D.contacts.Clear();
            PlayerPrefs.ints.Clear();
            SceneManagement.SceneManager.loaded = 0;
            time = 0;
            frameCount = 0;
            quit = false;
        }

        // An object outside the scene, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Runs frames for that many seconds, or until Application.Quit.
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-5;
            while (!quit && time < end) Frame();
        }

        // One frame: Start for new scripts, physics and its messages, Update, coroutines, Invoke,
        // then the objects destroyed during the frame go.
        public static void Frame()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            Physics2D.Step();
            // What physics spawned this frame starts on the next one, before its first Update.
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Send(mb, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!r.stopped && r.Ready()) r.Advance();
            }
            foreach (var call in invokes.Where(i => i.at <= time + 1e-5).ToList())
            {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
            foreach (GameObject go in destroying)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                objects.Remove(go);
            }
            destroying.Clear();
            routines.RemoveAll(r => r.stopped || r.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
            frameCount++;
            time = frameCount * (double)Time.deltaTime;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(go => go.activeSelf && !go.destroyed);

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        // The engine's messages are found by name, private ones too.
        internal static void Send(MonoBehaviour target, string message, object arg = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            r.Advance();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner)) r.stopped = true;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool stopped;
            object wait;
            double resumeAt;
            int frame;

            // null waits for the next frame, WaitForSeconds for its time, WaitUntil for its test.
            public bool Ready()
            {
                if (wait is WaitForSeconds) return time >= resumeAt - 1e-5;
                if (wait is WaitUntil until) return until.predicate();
                return frameCount > frame;
            }

            public void Advance()
            {
                if (!body.MoveNext())
                {
                    stopped = true;
                    return;
                }
                wait = body.Current;
                frame = frameCount;
                if (wait is WaitForSeconds w) resumeAt = time + w.seconds;
            }
        }
    }

    public static class Time
    {
        // A fixed 50 frames a second.
        public static float deltaTime => 0.02f;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Editor drawing: nothing to draw on here.
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }
}
