// Stand-in for the Unity engine: Input, Screen, Application, PlayerPrefs, Debug, LayerMask and the
// attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    /// <summary>Set by EngineHost: a key or a touch counts as down during the next frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new();
        internal static bool held, down;
        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>"Fire1" is the touch (or left mouse button).</summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && down;
        public static bool GetButton(string buttonName) => buttonName == "Fire1" && (held || down);
        internal static void EndFrame() { keys.Clear(); down = false; }
        internal static void Reset() { EndFrame(); held = false; mousePosition = Vector3.zero; multiTouchEnabled = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size here, whatever the display; Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Fixed values here (playing, not the editor, Android), whereas Unity reports the player
        /// actually running.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        static string path, made;
        /// <summary>Default ./savedata under the current directory; the setter is host-only.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = path ?? Path.Combine(Directory.GetCurrentDirectory(), "savedata");
                if (p != made) { Directory.CreateDirectory(p); made = p; }
                return p;
            }
            set => path = value;
        }
        /// <summary>
        /// Only reports the URL through the host, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.Report("Application.OpenURL " + url);
        public static void Quit() { EngineHost.Report("Application.Quit"); EngineHost.QuitRequested = true; }
    }

    /// <summary>Kept in persistentDataPath/playerprefs.txt, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> d;
        static string file;
        static CultureInfo Inv => CultureInfo.InvariantCulture;

        static Dictionary<string, object> D
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (d != null && f == file) return d;
                d = new Dictionary<string, object>();
                file = f;
                if (File.Exists(f))
                    foreach (var line in File.ReadAllLines(f))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                        if (p[0] == "i") d[k] = int.Parse(v, Inv);
                        else if (p[0] == "f") d[k] = float.Parse(v, Inv);
                        else d[k] = v;
                    }
                return d;
            }
        }
        internal static void Forget() => d = null;

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in D)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float x ? x.ToString("R", Inv) : Convert.ToString(kv.Value, Inv);
                sb.Append(t).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
            }
            File.WriteAllText(file, sb.ToString());
        }

        /// <summary>
        /// Every setter saves to the file at once here, whereas Unity keeps changes in memory until
        /// Save or quitting.
        /// </summary>
        static void Set(string key, object v) { D[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Output?.Invoke(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
    }

    public struct LayerMask
    {
        /// <summary>
        /// Starts empty, so even built-in names such as "Default" give -1 until the host adds them,
        /// unlike Unity, which maps "Default" to 0.
        /// </summary>
        static readonly Dictionary<string, int> table = new();
        /// <summary>The layer's index, -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) => table.TryGetValue(layerName, out var i) ? i : -1;
        /// <summary>Host-only: names a user layer (8..31).</summary>
        public static void AddLayer(string name, int index) => table[name] = index;
        internal static void Reset() => table.Clear();
    }

    public sealed class SerializeField : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    /// <summary>AddComponent adds the required component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
