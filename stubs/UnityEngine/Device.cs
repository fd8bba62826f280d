// Stand-in for the Unity engine: Input (no touches, no keys), Touch, Screen (fixed size), SystemInfo, QualitySettings, Handheld, Caching.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public static bool GetKeyUp(KeyCode key) => false;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public sealed class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SystemInfo
    {
        public static string deviceModel => Environment.MachineName;
        // Stable for this machine and this run folder (persistentDataPath), so each folder is its own device.
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Application.persistentDataPath))).ToLowerInvariant();
        /// <summary>
        /// Megabytes (bytes shifted right by 20) of the memory the .NET garbage collector may use,
        /// which can be a container limit rather than the installed RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static int masterTextureLimit { get; set; }
        public static void SetQualityLevel(int index) { }
    }

    public sealed class Handheld
    {
        public static void Vibrate() { }
    }

    public sealed class Caching
    {
        public static bool CleanCache() => true;
        public static bool IsVersionCached(string url, int version) => false;
    }
}
