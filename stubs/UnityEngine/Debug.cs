// Stand-in for the Unity engine's Debug: logs to the console and to the callback registered with Application.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            switch (type)
            {
                case LogType.Log: Console.WriteLine(text); break;
                case LogType.Warning: Console.WriteLine("[warning] " + text); break;
                default: Console.Error.WriteLine("[" + type.ToString().ToLowerInvariant() + "] " + text); break;
            }
            Application.CallLogCallback(text, type == LogType.Log ? "" : Environment.StackTrace, type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }
        public static void Assert(bool condition, string message) { if (!condition) Write("Assertion failed: " + message, LogType.Assert); }
        /// <summary>
        /// Break does nothing here; Unity pauses only in the editor, which Application.isEditor
        /// says this never is.
        /// </summary>
        public static void Break() { }
    }
}
