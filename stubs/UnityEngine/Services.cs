// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Unknown = 42 }

    /// <summary>Simulated time: each frame advances deltaTime (1/30 s).</summary>
    public static class Time
    {
        /// <summary>
        /// A constant step each frame, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return Player.FrameTime; } }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance() { frameCount++; time = frameCount * Player.FrameTime; }
        internal static void Reset() { time = 0; frameCount = 0; }
    }

    /// <summary>Keys and the mouse as the host feeds them, each press lasting one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        public static void PressKey(KeyCode key) { down.Add(key); }
        public static void PressMouse(int button) { buttonsDown.Add(button); }
        public static void ReleaseMouse(int button) { buttonsUp.Add(button); }

        internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable sizes; in Unity width and height are read-only and report the real
        /// display.
        /// </summary>
        public static int width { get; set; } = 2048;
        public static int height { get; set; } = 1536;
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path.TrimEnd('/', '\\');
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(RepositoryRoot, "StreamingAssets"); } }

        /// <summary>The checkout that holds StreamingAssets/ and Resources/, found upwards from the program.</summary>
        internal static string RepositoryRoot
        {
            get
            {
                for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "StreamingAssets"))) return d.FullName;
                return Directory.GetCurrentDirectory();
            }
        }

        public static string bundleIdentifier { get { return "com.example.garden"; } }
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Always false, so editor-only branches never run here; Unity reports true inside the
        /// editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>The machine's culture, as the device's language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "es": return SystemLanguage.Spanish;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "pl": return SystemLanguage.Polish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "tr": return SystemLanguage.Turkish;
                    case "en":
                    case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only logs the address, while Unity opens it in the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            if (Player.QuitRequested) return;
            Player.QuitRequested = true;
            Player.Quit();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors go to standard output like plain messages, with no level or stack
        /// trace, unlike Unity's console.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }

    /// <summary>Kept in a file in Application.persistentDataPath, so it lasts from one start to the next.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Writes the file on every change, while Unity keeps changes in memory until Save or a
            // normal quit.
            Save();
        }

        public static void Save() { if (values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }
}
