// Stand-in for the Unity engine: Application (scenes, paths, quit, log callback) and PlayerPrefs (a file under persistentDataPath).
// Debug passes each message to the registered log callback through Application.CallLogCallback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback logCallback;

        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// The platform is always LinuxPlayer and isEditor always false, whatever the host runs on;
        /// Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// systemLanguage is always English here, unlike Unity, which reads the operating system's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return Engine.persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }

        public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.QueueLoad(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }

        public static void Quit() { Engine.quitRequested = true; }
        /// <summary>
        /// OpenURL only logs the address here; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        internal static void CallLogCallback(string condition, string stackTrace, LogType type) { logCallback?.Invoke(condition, stackTrace, type); }
    }

    public sealed class PlayerPrefs
    {
        static Dictionary<string, string> values;   // "i:" or "s:" before each value
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Write()
        {
            if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        static string Get(string key, string kind) { return Values.TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null; }
        /// <summary>
        /// Each Set writes the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string kind, string value) { Values[key] = kind + value; Write(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, "i:", value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, "s:", value); }
    }
}
