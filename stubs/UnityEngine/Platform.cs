// Stand-in for the Unity engine: Time (real clock), Debug (one line to standard error),
// PlayerPrefs (in memory), Application (a desktop player; Quit ends the program after the frame), Screen, Input (the keys the host presses), LayerMask.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        const float MaximumDeltaTime = 0.3333333f;
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastFrame;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        internal static void BeginFrame()
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float real = (float)Math.Min(now - s_LastFrame, MaximumDeltaTime);
            s_LastFrame = now;
            frameCount++;
            unscaledDeltaTime = real;
            deltaTime = real * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            var text = (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | ");
            Console.Error.WriteLine(kind + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { return s_Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
        public static void DeleteAll() { s_Values.Clear(); }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// This always returns WindowsPlayer, whatever machine runs the host. In Unity it reports
        /// the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        /// <summary>
        /// This is a fixed string. Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static bool runInBackground { get; set; }
        public static string persistentDataPath
        {
            get
            {
                // The folder sits under the system temp directory and is created on every read.
                // Unity uses a folder named for the project's company and product.
                var d = Path.Combine(Path.GetTempPath(), "TELRELIN");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        /// <summary>
        /// This only logs the URL. Unity opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        internal static bool s_Quit;
        /// <summary>As a device's player: the program ends once the frame that called it is over.</summary>
        public static void Quit() { Debug.Log("Application.Quit"); s_Quit = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// The fullscreen argument is ignored, and only the reported size changes. In Unity the
        /// call also switches the window between fullscreen and windowed.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public enum KeyCode { None = 0, Escape = 27, A = 97, C = 99, H = 104, M = 109, S = 115 }

    /// <summary>No input device: nothing is pressed but the keys the host presses, each down for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        /// <summary>Where the pointer is: where the host's last tap was (screen pixels), else the corner.</summary>
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetKeyDown(KeyCode key) { lock (s_Down) return s_Down.Contains(key); }
        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { lock (s_Down) s_Down.Add(key); }
        internal static void EndFrame() { lock (s_Down) s_Down.Clear(); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };
        /// <summary>Unity's built-in layers keep their numbers; other names get the next free user layer (8..31).</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == null) return -1;
            lock (s_Layers)
            {
                if (!s_Layers.TryGetValue(layerName, out int l))
                {
                    // The five built-in names are already stored, so the first new name gets 8 and
                    // the next gets 9. Unity itself returns -1 for any name its layer settings
                    // don't define.
                    l = 8 + s_Layers.Count - 5;
                    if (l > 31) return -1;
                    s_Layers[layerName] = l;
                }
                return l;
            }
        }
    }
}
