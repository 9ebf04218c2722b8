// Stand-in for the Unity engine's Application and PlayerPrefs: scene loads are recorded and carried
// out by the player loop (Engine) at the end of the frame; PlayerPrefs are kept in a file under
// Application.persistentDataPath (set UNITY_DATA_PATH to choose the folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        /// <summary>
        /// The same folder as persistentDataPath here; Unity gives a separate cache folder.
        /// </summary>
        public static string temporaryCachePath { get { return persistentDataPath; } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void LoadLevel(string name) { Engine.RequestScene(name, false); }
        public static void LoadLevel(int index) { Engine.RequestScene(Engine.SceneName(index), false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestScene(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestScene(name, false); return new AsyncOperation(name); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { Engine.RequestScene(name, true); return new AsyncOperation(name); }

        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// Only sets a flag and logs; Unity itself closes the player.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("[Engine] Application.Quit"); }
        /// <summary>
        /// Only logged here; Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                        s_Values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return s_Values;
            }
        }
        /// <summary>Forgets what was read, so that the file is read again (a new run of the program).</summary>
        public static void Reload() { s_Values = null; }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // Only logged; Unity plays the movie.
            Debug.Log("[Engine] movie " + path);
        }
        public static void Vibrate() { Debug.Log("[Engine] vibrate"); }
    }
}
