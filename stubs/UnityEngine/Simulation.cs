// Stand-in for Unity's player loop (the Simulation hooks for the host and tests) and its static services: Time, Input, Debug, Application, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs frames by hand: no wall clock, so every run repeats.</summary>
    public static class Simulation
    {
        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> sBodies = new List<Rigidbody>();
        internal static readonly List<Object> sPendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();
        static double sFixedAccum;

        public static float FrameTime { get; set; } = 1 / 30f;
        public static IEnumerable<GameObject> AllRoots => sRoots.ToArray();

        /// <summary>One frame: Start, FixedUpdate steps with Rigidbody integration, Update, coroutines, LateUpdate, end-of-frame Destroy.</summary>
        public static void Step()
        {
            sBehaviours.RemoveAll(b => b.mDestroyed);
            sBodies.RemoveAll(b => b.mDestroyed);
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.sTime += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
            ForEach(b => { b.mStarted = true; Send(b, "Start"); }, b => !b.mStarted);
            sFixedAccum += Time.deltaTime;
            float fdt = Time.fixedDeltaTime;
            // Every accumulated fixed step runs here with no upper limit, unlike Unity, which caps
            // the physics time taken per frame with Time.maximumDeltaTime.
            while (Time.timeScale > 0 && fdt > 0 && sFixedAccum >= fdt - 1e-6)
            {
                sFixedAccum -= fdt;
                Time.sInFixed = true;
                ForEach(b => Send(b, "FixedUpdate"), b => b.mStarted);
                foreach (Rigidbody r in sBodies.ToArray()) if (!r.mDestroyed && r.gameObject.activeInHierarchy) r.Integrate(fdt);
                Time.sInFixed = false;
            }
            ForEach(b => Send(b, "Update"), b => b.mStarted);
            foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mRoutines.Count > 0) b.RunCoroutines();
            ForEach(b => Send(b, "LateUpdate"), b => b.mStarted);
            while (sPendingDestroy.Count > 0)
            {
                Object o = sPendingDestroy[0];
                sPendingDestroy.RemoveAt(0);
                o.DestroyNow();
            }
            Input.sDown.Clear();
            Input.sUp.Clear();
        }

        static void ForEach(Action<MonoBehaviour> act, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.isActiveAndEnabled && when(b)) act(b);
        }

        /// <summary>Destroys every object at once and resets time, input and the random seed.</summary>
        public static void Reset()
        {
            foreach (GameObject g in sRoots.ToArray()) Object.DestroyImmediate(g);
            sRoots.Clear();
            sBehaviours.Clear();
            sBodies.Clear();
            sPendingDestroy.Clear();
            sFixedAccum = 0;
            Time.Reset();
            Input.sHeld.Clear();
            Input.sDown.Clear();
            Input.sUp.Clear();
            Random.sRand = new System.Random(0);
        }

        public static void PressKey(KeyCode k) { Input.sHeld.Add(k); Input.sDown.Add(k); }
        public static void ReleaseKey(KeyCode k) { Input.sHeld.Remove(k); Input.sUp.Add(k); }

        public static void SendMessageToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mAwoken && !b.mDestroyed) Send(b, name, args);
        }

        /// <summary>Calls the message method by name, private or inherited too; exceptions are logged as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null) return;
            try
            {
                int n = m.GetParameters().Length;
                if (m.Invoke(b, n == 0 ? null : args.Length == n ? args : new object[n]) is System.Collections.IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type t, string name)
        {
            lock (sMessages)
            {
                if (sMessages.TryGetValue((t, name), out MethodInfo m)) return m;
                for (Type b = t; m == null && b != typeof(MonoBehaviour) && b != null; b = b.BaseType)
                {
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
                }
                return sMessages[(t, name)] = m;
            }
        }
    }

    public static class Time
    {
        internal static double sTime;
        internal static bool sInFixed;
        static float sDelta;

        public static float deltaTime { get => sInFixed ? fixedDeltaTime : sDelta; internal set => sDelta = value; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            sTime = 0;
            sDelta = unscaledDeltaTime = realtimeSinceStartup = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, E = 101, O = 111, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303, LeftShift = 304
    }

    public class Input
    {
        internal static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => sHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => sUp.Contains(key);
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write(e, LogType.Exception);

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            // The callback always gets an empty stack trace, unlike Unity, which passes the stack
            // of the logging call.
            Application.RaiseLog(text, "", type);
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string sDataPath = Path.Combine(AppContext.BaseDirectory, "data");

        internal static void RaiseLog(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The data folder; settable (stand-in hook) and created on first read.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(sDataPath); return sDataPath; }
            set => sDataPath = value;
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Empty body: nothing is resized here, unlike Unity, which changes the screen resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public sealed class QualitySettings : Object
    {
        /// <summary>
        /// Empty body: the level is ignored, unlike Unity, which switches the active quality level.
        /// </summary>
        public static void SetQualityLevel(int index) { }
    }

    public sealed class Resources
    {
        /// <summary>Stand-in hook: set by LitEngine's LoaderManager to read the asset folder.</summary>
        public static Func<string, Type, Object> Provider;
        /// <summary>
        /// With no Provider set every load gives null; Unity instead searches the project's
        /// Resources folders.
        /// </summary>
        public static Object Load(string path) => Provider?.Invoke(path, typeof(Object));
    }
}
