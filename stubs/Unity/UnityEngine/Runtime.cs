// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, PlayerPrefs, SystemInfo, Input, GUIUtility,
// JsonUtility, LayerMask, the inspector attributes, and AndroidJavaClass/Object as a device whose calls answer defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string persistent;

        /// <summary>
        /// Always LinuxPlayer here, whatever machine runs the code, where Unity reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        // Set by the host; the default is a folder under the system's temp directory.
        public static string persistentDataPath
        {
            get
            {
                persistent ??= Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            set => persistent = value;
        }
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only writes the address to the log and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
        public static void Quit() => Player.quit = true;
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            TextWriter output = Player.LogWriter;
            lock (output) output.WriteLine("[" + level + "] " + message);
        }
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception exception) => Write("Exception", exception);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
    }

    // Stored as JSON in PlayerPrefs.json under Application.persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static JsonData data;

        static JsonData Data
        {
            get
            {
                if (data != null) return data;
                string file = FilePath;
                data = File.Exists(file) ? JsonMapper.ToObject(File.ReadAllText(file)) : new JsonData();
                data.SetJsonType(JsonType.Object);
                return data;
            }
        }
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Reset() => data = null;

        static void Set(string key, JsonData value)
        {
            Data[key] = value;
            Save();
        }
        static JsonData Get(string key, JsonType type) =>
            Data.ContainsKey(key) && Data[key] != null && Data[key].GetJsonType() == type ? Data[key] : null;

        public static void SetInt(string key, int value) => Set(key, new JsonData(value));
        public static void SetFloat(string key, float value) => Set(key, new JsonData((double)value));
        public static void SetString(string key, string value) => Set(key, new JsonData(value));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, JsonType.Int) is JsonData d ? (int)d : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, JsonType.Double) is JsonData d ? (float)(double)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, JsonType.String) is JsonData d ? (string)d : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key)
        {
            if (Data.ContainsKey(key)) ((IDictionary)Data).Remove(key);
            Save();
        }
        public static void DeleteAll()
        {
            data = new JsonData();
            data.SetJsonType(JsonType.Object);
            Save();
        }
        public static void Save() => File.WriteAllText(FilePath, Data.ToJson());
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-" + Environment.MachineName;
    }

    public enum KeyCode { None = 0, D = 100 }

    public static class Input
    {
        /// <summary>
        /// Fixed answers here: the mouse is always at the origin and no key is ever pressed down,
        /// where Unity reads the real devices.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain string property here, while Unity's reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// An unknown name is appended as a new layer and its index returned, where Unity returns
        /// -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int i = layers.IndexOf(layerName);
            if (i >= 0) return i;
            layers.Add(layerName);
            return layers.Count - 1;
        }
        public static string LayerToName(int layer) => layer >= 0 && layer < layers.Count ? layers[layer] : "";
    }

    // Public and [SerializeField] fields, as Unity's JsonUtility maps them.
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToData(obj).ToJson();

        public static T FromJson<T>(string json) => (T)FromData(JsonMapper.ToObject(json), typeof(T));

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }

        static JsonData ToData(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return new JsonData(s);
                case bool b: return new JsonData(b);
                case int i: return new JsonData(i);
                case long l: return new JsonData(l);
                case float f: return new JsonData((double)f);
                case double d: return new JsonData(d);
                case Enum e: return new JsonData(Convert.ToInt32(e));
                // A top-level list or array becomes a JSON array here, while Unity's JsonUtility
                // writes only objects at the top level.
                case IList list:
                    var a = new JsonData();
                    a.SetJsonType(JsonType.Array);
                    foreach (object e in list) a.Add(ToData(e));
                    return a;
            }
            var o = new JsonData();
            o.SetJsonType(JsonType.Object);
            foreach (FieldInfo f in Fields(v.GetType())) o[f.Name] = ToData(f.GetValue(v));
            return o;
        }

        static object FromData(JsonData d, Type t)
        {
            if (d == null) return null;
            if (t == typeof(string)) return d.IsString ? (string)d : d.ToJson();
            if (t.IsEnum) return Enum.ToObject(t, (int)d);
            if (t.IsPrimitive)
            {
                object raw = d.IsInt ? (int)d : d.IsLong ? (long)d : d.IsDouble ? (double)d : d.IsBoolean ? (object)(bool)d : 0;
                return Convert.ChangeType(raw, t);
            }
            if (t.IsArray || typeof(IList).IsAssignableFrom(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                for (int i = 0; d.IsArray && i < d.Count; i++) list.Add(FromData(d[i], et));
                if (!t.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object obj = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t))
            {
                if (d.IsObject && d.ContainsKey(f.Name)) f.SetValue(obj, FromData(d[f.Name], f.FieldType));
            }
            return obj;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        /// <summary>
        /// The height is ignored here, while Unity keeps it in the attribute's height field.
        /// </summary>
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The text is dropped here, while Unity keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2)
        {
            m_Type2 = requiredComponent3;
        }
    }

    // Android's Java bridge: there is no device, so every call answers its type's default.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
