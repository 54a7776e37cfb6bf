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
        static float Step => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time => (float)t;
        public static double timeAsDouble => t;
        public static float unscaledTime => (float)ut;
        public static float realtimeSinceStartup => (float)ut;
        public static int frameCount => frames;
        internal static void Advance() { frames++; t += deltaTime; ut += Step; }
        internal static void Reset() { t = ut = 0; frames = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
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
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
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
        public static int width => 1280;
        public static int height => 720;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 30;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string version { get; set; } = "1.0";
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
        public static string temporaryCachePath => Dir("cache");
        public static string dataPath => Dir("data");
        public static string streamingAssetsPath => Dir("data");

        public static void Quit() { QuitRequested = true; Record("Quit"); }
        public static void OpenURL(string url) => Record("OpenURL " + url);
        public static void CaptureScreenshot(string filename, int superSize = 0)
        {
            Record("CaptureScreenshot " + filename);
            try
            {
                var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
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
        public static void Log(object message, Object context) => Write("[log] ", message);
        public static void LogWarning(object message) => Write("[warning] ", message);
        public static void LogWarning(object message, Object context) => Write("[warning] ", message);
        public static void LogError(object message) => Write("[error] ", message);
        public static void LogError(object message, Object context) => Write("[error] ", message);
        public static void LogException(Exception e) => Write("[error] ", e);
        static void Write(string prefix, object message)
        {
            var line = prefix + (message?.ToString() ?? "Null");
            if (Echo) Console.Out.WriteLine(line);
            Logged?.Invoke(line);
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string method, params object[] args) => Ask(method, args);
        public T Call<T>(string method, params object[] args) => Result<T>(Ask(method, args));
        public void CallStatic(string method, params object[] args) => Ask(method, args);
        public T CallStatic<T>(string method, params object[] args) => Result<T>(Ask(method, args));
        public T Get<T>(string field) => Result<T>(className + "." + field);
        public T GetStatic<T>(string field) => Result<T>(className + "." + field);
        public void Set<T>(string field, T value) => Ask("set " + field, new object[] { value });
        public void SetStatic<T>(string field, T value) => Ask("set " + field, new object[] { value });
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
