// Stand-in for the Unity engine: the frame loop, coroutines, Invoke, scene loads, time, input and
// the application. The host (example/ and the tests) calls Loop.Frame() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal object wait;
        internal int frame;
        internal double until;
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitUntil : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Loop
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        private static List<Coroutine> routines = new List<Coroutine>();
        private static int? pendingScene;
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static double now;
        internal static int frame;
        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool quit;

        /// <summary>For the host: the builder of a scene's contents, by build index.</summary>
        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        internal static void Load(int index) => pendingScene = index;

        /// <summary>For the tests: a fresh engine, as at a new launch.</summary>
        public static void Reset()
        {
            objects.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); Physics2D.touching.Clear();
            pendingScene = null; now = 0; frame = 0; quit = false; PlayerPrefs.values = null;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
        internal static IEnumerable<T> All<T>() => Live().SelectMany(g => g.components.Where(c => !c.destroyed)).OfType<T>().ToList();
        private static IEnumerable<MonoBehaviour> Enabled() => All<MonoBehaviour>().Where(b => b.enabled);

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.DeclaringType != typeof(MonoBehaviour)) m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        internal static Coroutine Run(Coroutine c)
        {
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            if (!c.body.MoveNext()) { routines.Remove(c); return; }
            if (!routines.Contains(c)) routines.Add(c);
            c.wait = c.body.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = now + w.seconds - 1e-6;
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { routines.Remove(c); continue; }
                bool ready = c.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && now >= c.until,
                    WaitUntil u => !endOfFrame && u.predicate(),
                    _ => !endOfFrame && c.frame < frame,
                };
                if (ready) Step(c);
            }
        }

        /// <summary>One frame: Awake and Start, physics, Update, coroutines, LateUpdate, Invoke,
        /// end of frame, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in All<MonoBehaviour>()) Awake(b);
            foreach (MonoBehaviour b in Enabled().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
                Send(b, "OnApplicationFocus", true);
            }
            Physics2D.Step();
            foreach (MonoBehaviour b in Enabled()) if (!b.destroyed) Send(b, "Update");
            Resume(false);
            foreach (MonoBehaviour b in Enabled()) if (!b.destroyed) Send(b, "LateUpdate");
            foreach (var call in invokes.Where(i => now >= i.at - 1e-6).ToList())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed) Send(call.owner, call.method);
            }
            Resume(true);
            foreach (var d in destroys.Where(d => now >= d.at - 1e-6).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (GameObject g in objects.Where(g => !g.Root.kept).ToList()) Remove(g);
                Physics2D.touching.Clear();
                scenes[index]();
            }
            Input.mouseDown = false;
            Input.onUi = false;
            Input.key = KeyCode.None;
        }

        private static void Remove(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.Tree())
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(c => c.destroyed = true);
                    objects.Remove(t.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time => (float)Loop.now;
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began }
    public struct Touch
    {
        public TouchPhase phase;
        public int fingerId;
    }

    /// <summary>The host sets a press or a key for one frame; this host presses with the mouse.</summary>
    public static class Input
    {
        public static bool mouseDown, onUi;
        public static KeyCode key;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode code) => key == code;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static string persistentDataPath
        {
            get { string path = Path.Combine(Directory.GetCurrentDirectory(), "persistent"); Directory.CreateDirectory(path); return path; }
        }
        public static void Quit()
        {
            Console.WriteLine("the application quits");
            Loop.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Loop.Load(sceneBuildIndex);
    }
}
