// Stand-in for Unity's data and platform services: Time, Input, Application, Debug, SystemInfo,
// PlayerPrefs (one JSON file under persistentDataPath), Resources (the Resources/ folder next to
// the program), TextAsset, JsonUtility (over System.Text.Json) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Time moves by the fixed Engine.FrameTime each simulated frame, where Unity measures real
    /// elapsed time, and targetFrameRate is only stored, so it never paces frames.
    /// persistentDataPath can be set here, which reloads PlayerPrefs from the new folder; Unity's
    /// is read-only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public enum KeyCode { A, H, J, Space, LeftArrow, RightArrow, DownArrow }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        /// <summary>The host presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        internal static void Clear() => pressed.Clear();
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rhythm-battle");

        public static string persistentDataPath
        {
            get => dataPath;
            set
            {
                dataPath = value;
                PlayerPrefs.Reload();
            }
        }

        /// <summary>
        /// platform and identifier are fixed values here, whatever machine runs the program.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string identifier => "com.example.rhythmbattle";
        public static int targetFrameRate { get; set; }
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// The URL is recorded and logged but never opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false, while Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) => Sink("[log] " + message);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) => values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => values[key] = JsonSerializer.SerializeToElement(value);
        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>The Resources folder; by default the one copied next to the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out var asset))
            {
                asset = LoadFile(typeof(T), Path.Combine(Root, path));
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                    cache[key] = asset;
                }
            }
            return asset as T;
        }

        /// <summary>
        /// Only a TextAsset from a .json or .txt file and an AudioClip from a .wav file load here.
        /// Any other type or extension gives null, where Unity loads every asset type it has
        /// imported.
        /// </summary>
        static Object LoadFile(Type type, string path)
        {
            if (type == typeof(TextAsset))
                foreach (var ext in new[] { ".json", ".txt" })
                    if (File.Exists(path + ext)) return new TextAsset(File.ReadAllText(path + ext));
            if (type == typeof(AudioClip) && File.Exists(path + ".wav")) return AudioClip.FromWav(File.ReadAllBytes(path + ".wav"));
            return null;
        }
    }

    /// <summary>Public and [SerializeField] fields of serializable types; enums as numbers.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } },
        };

        static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (var f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                         .Where(Serialization.IsSerialized))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
