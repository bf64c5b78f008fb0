// Stand-in for the Unity engine: Time, Debug (to the console), PlayerPrefs (kept in a file in the
// persistent data folder), Application, Input, SceneManager and AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Everything logged since the last reset, for the tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string prefix, object message)
        {
            string line = prefix + message;
            Lines.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context argument is dropped. In Unity it only links the console entry to that object
        /// in the editor, so the printed line is the same.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
        public static void Assert(bool condition, object message = null) { if (!condition) Write("Assertion failed: ", message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return s_values;
            }
        }
        internal static void Reload() { s_values = null; }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Writes the whole file on every set. Unity keeps changes in memory and writes them
            // only on Save or when the application quits, so here a set value already survives a
            // Reload.
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian = 18, Icelandic, Indonesian, Italian, Japanese,
        Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak,
        Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional,
        Unknown
    }

    public static class Application
    {
        static string s_dataPath;
        /// <summary>Set by the host (EngineLoop.Reset); defaults to the user's config folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                return s_dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Alvivik", "Game");
            }
            internal set { s_dataPath = value; }
        }
        /// <summary>The device's language; the host sets it.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>The device the game runs on; the host sets it.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }
        /// <summary>
        /// Fixed at true, as in a player build; in the Unity editor it is false outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// A fixed value here; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>The device opens the link in its browser; logged for the host to read.</summary>
        public static void OpenURL(string url) { Debug.Log("[device] open URL " + url); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();

        /// <summary>The device: a key (Escape is Android's back key) pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { s_pending.Add(key); }
        internal static void NextFrame()
        {
            s_down.Clear();
            s_down.UnionWith(s_pending);
            s_pending.Clear();
        }
        internal static void Reset() { s_down.Clear(); s_pending.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int m_framesLeft = 2;
        internal Action m_onDone;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Fixed at 0.5 until the load finishes. Unity reports the real progress, which stops at
        /// 0.9 while scene activation is held back.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.5f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene s_active;
        internal static readonly List<AsyncOperation> s_loads = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return s_active; }
        internal static void SetActive(string name) { s_active = new Scene { name = name }; }

        /// <summary>The scenes are not written: a load swaps the active scene, and Single drops the old
        /// scene's objects (those not kept with DontDestroyOnLoad).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            op.m_onDone = () =>
            {
                if (mode == LoadSceneMode.Single) EngineLoop.UnloadScene();
                SetActive(sceneName);
                Debug.Log("Scene '" + sceneName + "' loaded");
            };
            s_loads.Add(op);
            return op;
        }
    }
}
