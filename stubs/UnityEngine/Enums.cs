// Stand-in for the Unity engine: the enums and constant holders the game names.
namespace UnityEngine
{
    /// <summary>
    /// Holds only three of Unity's key codes, numbered as Unity numbers them.
    /// </summary>
    public enum KeyCode { None = 0, F1 = 282, F2 = 283 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum Space { World, Self }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42 }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
