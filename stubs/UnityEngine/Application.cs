// Stand-in for UnityEngine.Application, SystemInfo, Screen, Cursor and their enums (Unity engine).
// Application.Quit sets the stand-in-only Application.IsQuitting; the player stops on it.
using System;

namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>Stand-in only: set by Quit.</summary>
        public static bool IsQuitting { get; set; }

        /// <summary>
        /// Fixed here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";
        public static bool isPlaying => true;

        public static bool runInBackground { get; set; }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        public static void Quit() => IsQuitting = true;

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine($"[Exception] in logMessageReceived: {e.GetType().Name}: {e.Message}");
            }
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed here; Unity returns an id unique to the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "n/a";
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A portrait phone screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }
}
