// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, SystemInfo and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // Fixed at 1/30 s a frame; time is the sum of the frames before this one.
        public static float deltaTime { get { return (float)World.FrameSeconds; } }
        public static float time { get { return World.TimeNow; } }
        public static int frameCount { get { return World.FrameCount; } }
        /// <summary>
        /// Gives game time, unlike Unity, where this counts real seconds since startup, unaffected
        /// by timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return World.TimeNow; } }
        /// <summary>
        /// Always reads 1 and ignores a value that is set, unlike Unity, where the value set scales
        /// Time.deltaTime and how fast Time.time advances.
        /// </summary>
        public static float timeScale { get { return 1f; } set { } }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal static int screenWidth;
        internal static int screenHeight;
        internal static ScreenOrientation screenOrientation;

        static Screen() { ResetState(); }

        internal static void ResetState()
        {
            screenWidth = 640;
            screenHeight = 960;
            screenOrientation = ScreenOrientation.Portrait;
            sleepTimeout = SleepTimeout.SystemSetting;
        }

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
        public static float dpi { get { return 160f; } }

        public static ScreenOrientation orientation
        {
            get { return screenOrientation; }
            set { screenOrientation = value; }
        }

        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        internal static string dataFolder;

        static Application() { ResetState(); }

        internal static void ResetState() { dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "Data"); }

        public static string unityVersion { get { return "5.6.7f1"; } }
        public static string dataPath { get { return dataFolder; } }
        /// <summary>
        /// Always Android, unlike Unity, which reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
    }

    public static class SystemInfo
    {
        internal static bool gyroscope;
        public static bool supportsGyroscope { get { return gyroscope; } }
    }

    // Debug output goes to standard error.
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}
