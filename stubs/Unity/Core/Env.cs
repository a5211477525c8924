// Stand-in for Unity's UnityEngine.Time, Debug, Random, Application, Screen, Input (+ KeyCode) and LayerMask.
// The clock is virtual (a frame is 1/60 s), input is set by the Host for one frame, and log lines go to
// Host.Log prefixed with the clock.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Frame = 1f / 60f;
        internal static double timeD, unscaledD, fixedTimeD;
        internal static bool inFixedStep;
        static float frameDelta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => (float)(inFixedStep ? fixedTimeD : timeD);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => frameCount > 0 ? Frame : 0;
        public static float realtimeSinceStartup => (float)unscaledD;
        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = Frame * timeScale;
            timeD += frameDelta;
            unscaledD += Frame;
        }
    }

    public static class Debug
    {
        internal static void Write(string text) => Host.Emit("[" + Time.realtimeSinceStartup.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + text);
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Write(Str(message));
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: " + Str(message));
        public static void LogError(object message) => Write("Error: " + Str(message));
        public static void LogException(Exception e) => Write("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public static class Random
    {
        /// <summary>
        /// Until InitState is called, the generator starts from seed 0, so every run draws the same
        /// numbers. Unity instead seeds its generator differently on each launch.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static Vector3 insideUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0, 2 * Mathf.PI), r = (float)Math.Sqrt(1 - z * z), k = (float)Math.Cbrt(rng.NextDouble());
                return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z) * k;
            }
        }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Directory.GetCurrentDirectory();
        public static string streamingAssetsPath => Path.Combine(Views.Root ?? "", "src", "StreamingAssets");
        /// <summary>
        /// This is always English here, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string identifier => "com.example.game";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This only logs the URL, whereas Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 2160;   // the 1080 x 2160 the game is laid out for (GameInit)
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static bool tapped;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => tapped && button == 0;
        public static bool GetMouseButton(int button) => tapped && button == 0;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => tapped ? 1 : 0;
        internal static void Tap(Vector2 pos) { mousePosition = pos; tapped = true; }
        internal static void EndFrame() { tapped = false; keysDown.Clear(); }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        // Layers have the names the views and scripts give them; a new name takes the next free user layer.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            names.Add(layerName);
            return names.Count - 1;
        }
    }
}
