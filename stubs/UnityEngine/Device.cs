// Stand-in for the Unity engine's device: Screen, Input, KeyCode, SleepTimeout, SystemInfo,
// SystemLanguage, ThreadPriority and Handheld's Vibrate. There is no screen or touch: the values
// are those a host or test sets.
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = -2;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>Keys pressed down this frame (a host or test sets them; the frame's end clears them).</summary>
        public static readonly System.Collections.Generic.HashSet<KeyCode> KeysDown = new System.Collections.Generic.HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }
}
