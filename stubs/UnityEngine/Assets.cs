// Stand-in for the Unity 3.x engine (UnityEngine): assets, preferences, resources, web requests and logging. Not the engine; written from the members the game's scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public enum TextureFormat { ARGB32, RGB24 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            this.width = Math.Max(0, width); this.height = Math.Max(0, height);
            pixels = new Color[this.width * this.height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
        }
        public void SetPixels(Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        }
        /// <summary>
        /// Apply does nothing here. Unity would upload the pixels to the graphics card, but this
        /// stub has no graphics card, so it only changes the pixel array.
        /// </summary>
        public void Apply() { }
        // No renderer: the "screen" read back is black and opaque.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = Math.Max(0, destY); y < Math.Min(height, destY + h); y++)
                for (int x = Math.Max(0, destX); x < Math.Min(width, destX + w); x++)
                    pixels[y * width + x] = new Color(0, 0, 0, 1);
        }

        static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            // Always with alpha: BigGustave 1.0.6 writes a corrupt palette for an RGB picture of 17 to 256 colours.
            var b = BigGustave.PngBuilder.Create(Math.Max(1, width), Math.Max(1, height), true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    b.SetPixel(new BigGustave.Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), alpha ? ToByte(c.a) : (byte)255, false), x, height - 1 - y);
                }
            using var ms = new MemoryStream();
            b.Save(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// Only PNG data is read, through BigGustave. A JPEG or any other bytes that fail to open
        /// return false, where Unity's LoadImage also accepts JPEG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            BigGustave.Png png;
            try { png = BigGustave.Png.Open(new MemoryStream(data)); }
            catch (Exception) { return false; }
            int w = png.Width, h = png.Height;
            var px = new Color[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    var p = png.GetPixel(x, h - 1 - y);
                    px[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            width = w; height = h; pixels = px;
            format = png.HasAlphaChannel ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            return true;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
        public Texture mainTexture { get; set; }

        public Material() { }
        /// <summary>
        /// The shader argument is ignored, since this Material keeps no shader; Unity's Material
        /// uses the given shader.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name; color = source.color; mainTexture = source.mainTexture;
        }
    }

    public class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
        Vector2[] _uv = new Vector2[0];
        int[] _triangles = new int[0];
        BoneWeight[] _boneWeights = new BoneWeight[0];
        Matrix4x4[] _bindposes = new Matrix4x4[0];

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
        public int[] triangles { get { return Copy(_triangles); } set { _triangles = Copy(value); } }
        public BoneWeight[] boneWeights { get { return Copy(_boneWeights); } set { _boneWeights = Copy(value); } }
        public Matrix4x4[] bindposes { get { return Copy(_bindposes); } set { _bindposes = Copy(value); } }

        public void Clear()
        {
            _vertices = new Vector3[0]; _normals = new Vector3[0]; _uv = new Vector2[0]; _triangles = new int[0];
            _boneWeights = new BoneWeight[0]; _bindposes = new Matrix4x4[0];
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports a fixed length of one second here, whatever file its name points to,
        /// where Unity gives the clip's real duration.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; set; } = "";
    }

    /// <summary>
    /// Values are kept in a PlayerPrefs.txt file under persistentDataPath, and the whole file is
    /// rewritten on every set or delete. Unity instead keeps them in platform storage and writes
    /// them on quit or Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, KeyValuePair<char, string>> values = new Dictionary<string, KeyValuePair<char, string>>();
        static string loadedPath;

        static string FilePath(string dir) { return Path.Combine(dir, "PlayerPrefs.txt"); }

        static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("|", "\\p").Replace("\n", "\\n").Replace("\r", "\\r");
        }
        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 'p' ? '|' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        // Must be called under the lock: (re)loads when persistentDataPath changed since the last load.
        static void EnsureLoaded()
        {
            string dir = Application.persistentDataPath;
            if (loadedPath == dir) return;
            values.Clear();
            loadedPath = dir;
            string file = FilePath(dir);
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
            {
                var parts = line.Split('|');
                if (parts.Length != 3 || parts[0].Length != 1) continue;
                values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
            }
        }

        static void Write()
        {
            Directory.CreateDirectory(loadedPath);
            var lines = values.Select(kv => kv.Value.Key + "|" + Escape(kv.Key) + "|" + Escape(kv.Value.Value));
            File.WriteAllLines(FilePath(loadedPath), lines, new UTF8Encoding(false));
        }

        static void Set(string key, char type, string value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate) { EnsureLoaded(); values[key] = new KeyValuePair<char, string>(type, value); Write(); }
        }

        static string Get(string key, char type)
        {
            if (key == null) return null;
            lock (gate)
            {
                EnsureLoaded();
                return values.TryGetValue(key, out var v) && v.Key == type ? v.Value : null;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            var s = Get(key, 'i');
            return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            var s = Get(key, 'f');
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        public static bool HasKey(string key)
        {
            if (key == null) return false;
            lock (gate) { EnsureLoaded(); return values.ContainsKey(key); }
        }
        public static void DeleteKey(string key)
        {
            if (key == null) return;
            lock (gate) { EnsureLoaded(); if (values.Remove(key)) Write(); }
        }
        public static void DeleteAll()
        {
            lock (gate) { EnsureLoaded(); values.Clear(); Write(); }
        }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes" };
        static readonly string[] ImageExtensions = { ".png" };

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            string leaf = path.Replace('\\', '/').TrimEnd('/').Split('/').Last();
            // An AudioClip is returned for any path, even one with no file, where Unity returns
            // null for a missing resource.
            if (type == typeof(AudioClip)) return new AudioClip { name = leaf };
            bool wantsTexture = type == typeof(Texture2D);
            string file = Find(path, wantsTexture ? ImageExtensions : TextExtensions);
            // A texture is returned even when no image file matches; it is then a blank 2x2
            // picture where Unity would return null. Files are read from the Resources folder
            // under dataPath, with names matched ignoring case.
            if (wantsTexture)
            {
                var tex = new Texture2D(2, 2) { name = leaf };
                if (file != null) tex.LoadImage(File.ReadAllBytes(file));
                return tex;
            }
            if (file == null || type != typeof(TextAsset)) return null;
            return new TextAsset { name = leaf, text = new UTF8Encoding(false).GetString(File.ReadAllBytes(file)).TrimStart('\uFEFF') };
        }

        // Finds Resources/<path>.<any extension>, folder and file names matched ignoring case; prefers the given extensions.
        static string Find(string path, string[] preferred)
        {
            string dir = Path.Combine(Application.dataPath, "Resources");
            var segments = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0 || !Directory.Exists(dir)) return null;
            for (int i = 0; i < segments.Length - 1; i++)
            {
                string seg = segments[i];
                dir = Directory.EnumerateDirectories(dir).FirstOrDefault(d => Path.GetFileName(d) == seg)
                    ?? Directory.EnumerateDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), seg, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            string leaf = segments[segments.Length - 1];
            var files = Directory.EnumerateFiles(dir)
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase)
                            && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileNameWithoutExtension(f) == leaf ? 0 : 1).ThenBy(f => f, StringComparer.Ordinal).ToList();
            foreach (var f in files)
                if (preferred.Contains(Path.GetExtension(f).ToLowerInvariant())) return f;
            return files.FirstOrDefault();
        }
    }

    public static class Debug
    {
        public static bool Quiet;
        public static event Action<string> Logged;

        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            if (!Quiet) Console.Out.WriteLine(line);
            Logged?.Invoke(line);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>For the host, as no scene view shows them: the lines drawn since the reset (start, end).</summary>
        public static readonly List<KeyValuePair<Vector3, Vector3>> Lines = new List<KeyValuePair<Vector3, Vector3>>();
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { Lines.Add(new KeyValuePair<Vector3, Vector3>(start, end)); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName ?? "", value ?? "")); }

        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value))));
            }
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] body = new byte[0];

        public bool isDone { get { return done; } }
        public string text { get { return done ? new UTF8Encoding(false).GetString(body) : ""; } }

        public WWW(string url, WWWForm form)
        {
            byte[] postData = form == null ? null : form.data;
            // Task.Run: the request runs on the thread pool, never on the caller's SynchronizationContext.
            Task.Run(() => Run(url, postData));
        }

        // A failed request leaves the text empty (or the server's answer to an unsuccessful status).
        async Task Run(string requestUrl, byte[] postData)
        {
            try
            {
                using var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, requestUrl);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using var response = await client.SendAsync(request).ConfigureAwait(false);
                body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception) { }
            finally { done = true; }
        }
    }
}
