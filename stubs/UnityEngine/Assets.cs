// Stand-in for the Unity engine: assets and loading (Resources, TextAsset, WWW, Texture, Texture2D,
// Sprite, Material, AudioClip, AnimationClip, AnimationEvent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>Text assets from Resources/ beside the build (name + .txt, .bytes or .json).</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".txt", ".bytes", ".json" })
            {
                var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text => Text(data);
        internal static string Text(byte[] b) => b == null ? "" : new StreamReader(new MemoryStream(b), Encoding.UTF8, true).ReadToEnd();
    }

    /// <summary>Reads file:// URLs and plain local paths at once; other URLs end with an error.</summary>
    public class WWW
    {
        public readonly string error;
        public readonly byte[] bytes = new byte[0];
        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url.Contains("://") ? null : url;
            if (path == null) error = "Cannot resolve destination host";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else bytes = File.ReadAllBytes(path);
        }
        public string text => TextAsset.Text(bytes);
        /// <summary>A new texture each time, sized from the PNG (8 x 8 when the data isn't one).</summary>
        public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>Takes the size from a PNG's IHDR; false (size kept) for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
            for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
            w = BigEndian(data, 16); h = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public class Sprite : Object
    {
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new();
        internal Material() { }
        public Material(Shader shader) { name = shader?.name ?? ""; }
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class AudioClip : Object
    {
        int samples, frequency;
        AudioClip() { }
        /// <summary>lengthSamples / frequency seconds long (silent).</summary>
        public float length => frequency > 0 ? samples / (float)frequency : 0;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>Holds events; its curves only give its length (nothing is animated here).</summary>
    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> ev = new();
        float len;
        public bool legacy;
        /// <summary>The end of its longest curve.</summary>
        public float length => len;
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            foreach (var k in curve.keys) len = Math.Max(len, k.time);
        }
        /// <summary>Sorted by time.</summary>
        public AnimationEvent[] events => ev.OrderBy(e => e.time).ToArray();
        public void AddEvent(AnimationEvent evt) => ev.Add(evt);
    }
}
