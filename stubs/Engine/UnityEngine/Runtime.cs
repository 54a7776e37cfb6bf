// Stand-in for UnityEngine's Time, Input, Screen, Application, Debug and Android bridge (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double t, ut;
        static int frames;
        /// <summary>
        /// Every frame lasts exactly 1/targetFrameRate seconds, or 1/30 when that is not positive,
        /// unlike Unity, which measures real elapsed time; at 60 deltaTime is about 0.0167 times
        /// timeScale.
        /// </summary>
        static float Step => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time => (float)t;
        public static double timeAsDouble => t;
        public static float unscaledTime => (float)ut;
        public static int frameCount => frames;
        internal static void Advance() { frames++; t += deltaTime; ut += Step; }
        internal static void Reset() { t = ut = 0; frames = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        Escape = 27, A = 97, D = 100, E = 101, W = 119,
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<Touch> pendingTouches = new List<Touch>(), touches = new List<Touch>();
        static Vector3 mouse, lastMouse, nextMouse;
        static bool held, wasHeld, nextHeld;
        /// The host presses a key: GetKeyDown(key) is true during the next frame.
        public static void PressKey(KeyCode key) { lock (pending) pending.Add(key); }
        /// The host touches the screen at a point: the next frame has that one touch, Began.
        public static void Tap(Vector2 position) { lock (pending) pendingTouches.Add(new Touch { position = position, phase = TouchPhase.Began }); }
        /// The host moves the pointer and holds or releases the left button: seen from the next frame on.
        public static void MoveMouse(Vector3 position, bool buttonHeld) { lock (pending) { nextMouse = position; nextHeld = buttonHeld; } }
        internal static void BeginFrame()
        {
            lock (pending)
            {
                down.UnionWith(pending); pending.Clear();
                touches.AddRange(pendingTouches); pendingTouches.Clear();
                lastMouse = mouse; wasHeld = held; mouse = nextMouse; held = nextHeld;
            }
        }
        internal static void EndFrame() { down.Clear(); touches.Clear(); }
        internal static void Reset() { lock (pending) { pending.Clear(); pendingTouches.Clear(); mouse = lastMouse = nextMouse = Vector3.zero; held = wasHeld = nextHeld = false; } down.Clear(); touches.Clear(); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static Vector3 mousePosition => mouse;
        /// "Mouse X" / "Mouse Y": the pointer's move this frame at the default sensitivity 0.1; other axes 0.
        public static float GetAxis(string axisName)
            => axisName == "Mouse X" ? (mouse.x - lastMouse.x) * 0.1f : axisName == "Mouse Y" ? (mouse.y - lastMouse.y) * 0.1f : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed at 1280 by 720; Unity reports the current screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
    public enum NetworkReachability { ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 30;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// What the phone was asked to do ("Quit", "OpenURL http://...", "CaptureScreenshot f", "AndroidJava ..."), in order.
        public static readonly List<string> PhoneRequests = new List<string>();
        public static bool QuitRequested { get; private set; }

        static string Dir(string sub)
        {
            var d = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), sub);
            Directory.CreateDirectory(d);
            return d;
        }
        public static string persistentDataPath => Dir("files");
        public static string dataPath => Dir("data");

        /// <summary>
        /// Quit only records the request and sets QuitRequested, and the process keeps running,
        /// unlike a Unity player, which exits.
        /// </summary>
        public static void Quit() { QuitRequested = true; Record("Quit"); }
        public static void OpenURL(string url) => Record("OpenURL " + url);
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            Record("CaptureScreenshot " + filename);
            try
            {
                var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // Unity saves the rendered frame; this writes a texture a tenth of Screen's size,
                // 128 by 72, and ignores superSize.
                File.WriteAllBytes(path, new Texture2D(Screen.width / 10, Screen.height / 10).EncodeToPNG());
            }
            catch (Exception e) { Debug.LogWarning("screenshot not written: " + e.Message); }
        }
        internal static void Record(string request)
        {
            lock (PhoneRequests) PhoneRequests.Add(request);
            Console.Out.WriteLine("[phone] " + request);
        }
        internal static void Reset() { lock (PhoneRequests) PhoneRequests.Clear(); QuitRequested = false; targetFrameRate = 30; }
    }

    public static class Debug
    {
        /// Every log line as printed ("[log] ...", "[warning] ...", "[error] ...").
        public static event Action<string> Logged;
        /// Set false to keep log lines off the console (the event still fires).
        public static bool Echo { get; set; } = true;
        public static void Log(object message) => Write("[log] ", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);
        static void Write(string prefix, object message)
        {
            var line = prefix + (message?.ToString() ?? "Null");
            if (Echo) Console.Out.WriteLine(line);
            Logged?.Invoke(line);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        /// <summary>
        /// CallStatic reaches no Java code: it records the call through Application.Record and
        /// returns nothing.
        /// </summary>
        public void CallStatic(string method, params object[] args) => Ask(method, args);
        /// <summary>
        /// GetStatic reads no Java field: a T of AndroidJavaObject gives a new object named
        /// class.field, and any other T gives its default.
        /// </summary>
        public T GetStatic<T>(string field) => Result<T>(className + "." + field);
        public void Dispose() { }
        public override string ToString() => className;

        string Ask(string method, object[] args)
        {
            var what = className + "." + method;
            Application.Record("AndroidJava " + what + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
            return what;
        }
        static T Result<T>(string what) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
