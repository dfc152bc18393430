// Stand-in for the Unity engine's assets and services: Resources (files under Resources/),
// TextAsset, Texture2D, Sprite, AudioClip, AudioSource (plays for the clip's length in game
// time, no sound), PlayerPrefs (a file in the data folder), Debug (a log file), Application,
// Screen, Time, Input, Camera, SpriteRenderer, the 2D colliders and WWW (reads files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Does nothing in this stub; Unity copies the given screen rectangle into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// Always a black picture of the texture's size in this stub, whatever the pixels; Unity
        /// encodes the texture's own pixels.
        /// </summary>
        public byte[] EncodeToPNG() => Png.Blank(width, height);
        public bool LoadImage(byte[] data)
        {
            var size = Png.Size(data);
            if (size == null) return false;
            width = size.Value.w; height = size.Value.h;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>Refuses a rectangle that reaches past the texture's edge.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException($"the sprite's rectangle lies outside the texture {texture.name} ({texture.width}x{texture.height})");
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1;
        /// <summary>Kept within 0 to 1.</summary>
        public float volume { get => level; set => level = Math.Clamp(value, 0f, 1f); }
        public bool loop;
        float start = -1;
        readonly List<(AudioClip clip, float end)> shots = new List<(AudioClip, float)>();

        public void Play() { start = clip == null ? -1 : Time.time; }
        public void Stop() { start = -1; shots.Clear(); }
        public void Pause() { start = -1; }
        public void PlayOneShot(AudioClip c) { if (c != null) shots.Add((c, Time.time + c.length)); }
        bool ClipPlaying => start >= 0 && clip != null && (loop || Time.time < start + clip.length);
        public bool isPlaying => ClipPlaying || shots.Any(s => Time.time < s.end);
        /// <summary>The clip heard now, for the host's look.</summary>
        public AudioClip Playing => ClipPlaying ? clip : shots.LastOrDefault(s => Time.time < s.end).clip;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var o)) return o;
            var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            if (file == null) return null;
            var bytes = File.ReadAllBytes(file);
            var name = Path.GetFileName(path);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".txt": case ".csv": case ".json": case ".bytes":
                    o = new TextAsset { name = name, text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
                    break;
                case ".png": case ".jpg": case ".jpeg":
                    var tex = new Texture2D(0, 0) { name = name };
                    tex.LoadImage(bytes);
                    o = tex;
                    break;
                case ".wav":
                    o = new AudioClip { name = name, length = Wav.Length(bytes) };
                    break;
                default:
                    return null;
            }
            return cache[path] = o;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                if (cache.TryGetValue("sprite:" + path, out var s)) return (T)s;
                if (!(Load(path) is Texture2D tex)) return null;
                var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                cache["sprite:" + path] = sprite;
                return (T)(Object)sprite;
            }
            return Load(path) as T;
        }
    }

    static class Wav
    {
        public static float Length(byte[] b)
        {
            if (b.Length < 44) return 0;
            int byteRate = BitConverter.ToInt32(b, 28);
            int pos = 12;
            while (pos + 8 <= b.Length)
            {
                var id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "data") return byteRate == 0 ? 0 : (float)size / byteRate;
                pos += 8 + size;
            }
            return 0;
        }
    }

    static class Png
    {
        public static (int w, int h)? Size(byte[] b)
        {
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P')
                return (BigEndian(b, 16), BigEndian(b, 20));
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int marker = b[i + 1];
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                        return ((b[i + 7] << 8) | b[i + 8], (b[i + 5] << 8) | b[i + 6]);
                    i += 2 + len;
                }
            }
            return null;
        }

        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        /// <summary>A blank (black) RGB picture of the given size.</summary>
        public static byte[] Blank(int w, int h)
        {
            w = Math.Max(w, 1); h = Math.Max(h, 1);
            var raw = new byte[(w * 3 + 1) * h];
            var zipped = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(zipped, System.IO.Compression.CompressionLevel.Fastest, true)) z.Write(raw, 0, raw.Length);
            var outp = new MemoryStream();
            outp.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var ihdr = new byte[13];
            Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(outp, "IHDR", ihdr);
            Chunk(outp, "IDAT", zipped.ToArray());
            Chunk(outp, "IEND", new byte[0]);
            return outp.ToArray();
        }

        static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; Put(len, 0, data.Length); s.Write(len);
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4]; Put(c, 0, (int)~crc); s.Write(c);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, JsonElement> Data
        {
            get
            {
                if (data == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return data;
            }
        }

        static void Set(string key, object value)
        {
            Data[key] = JsonSerializer.SerializeToElement(value);
            // Each set writes the file at once in this stub; Unity keeps changes in memory until
            // Save or the application quits.
            Save();
        }

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string def = "") =>
            Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : def;
        public static int GetInt(string key, int def = 0) =>
            Data.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : def;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
        /// <summary>Every key with its value as text, for the host's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() =>
            Data.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => new KeyValuePair<string, string>(p.Key, p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.ToString()));
    }

    public static class Debug
    {
        static string LogPath => Path.Combine(Application.persistentDataPath, "log.txt");
        static void Write(string level, object message)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(LogPath, level + message + "\n");
        }
        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("error: ", message);
    }

    public enum RuntimePlatform { WindowsEditor = 7, LinuxPlayer = 13, Android = 11, IPhonePlayer = 8 }

    public static class Application
    {
        static string dataPath_;
        /// <summary>The folder that holds Resources/: the repository root, found by walking up.</summary>
        public static string dataPath
        {
            get
            {
                if (dataPath_ != null) return dataPath_;
                foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "stubs")))
                            return dataPath_ = d.FullName;
                return dataPath_ = Directory.GetCurrentDirectory();
            }
        }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>The host's data folder: saves, the log, the expansion files.</summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".romance-novel");
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName;
        /// <summary>
        /// Always LinuxPlayer in this stub; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Prints the address in this stub instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output("open: " + url);
        /// <summary>A blank picture of the screen's size; a bare file name lands in the current folder.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, Png.Blank(Screen.width, Screen.height));
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 in this stub; Unity reports the real screen size.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameSeconds;
        public static float time => Engine.time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Space = 32, Mouse0 = 323 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
        static Touch? touch;

        internal static void Clear() { down.Clear(); up.Clear(); nextDown.Clear(); touch = null; }
        /// <summary>A key or mouse button (Mouse0) goes down in the next frame and up in the one after.</summary>
        public static void Press(KeyCode key) => nextDown.Add(key);
        internal static void BeginFrame()
        {
            down.UnionWith(nextDown);
            nextDown.Clear();
        }
        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
        }
        /// <summary>The touch this frame, or none.</summary>
        internal static void Touch(TouchPhase? phase) => touch = phase == null ? (Touch?)null : new Touch { phase = phase.Value };
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && down.Contains(KeyCode.Mouse0);
        public static bool GetMouseButtonUp(int button) => button == 0 && up.Contains(KeyCode.Mouse0) && !down.Contains(KeyCode.Mouse0);
        public static int touchCount => touch == null ? 0 : 1;
        /// <summary>
        /// The index is ignored in this stub, so any index returns the one touch; Unity throws for
        /// an index past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Tests a point against the object's rectangle on screen (sizeDelta × scale about its centre).</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Every collider, circle and polygon included, is tested as the object's rectangle in this
        /// stub and radius is ignored, while Unity tests each collider's own shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            var rt = (RectTransform)transform;
            Vector2 c = transform.position;
            var s = transform.lossyScale;
            float hw = Math.Abs(rt.sizeDelta.x * s.x) / 2, hh = Math.Abs(rt.sizeDelta.y * s.y) / 2;
            return point.x >= c.x - hw && point.x <= c.x + hw && point.y >= c.y - hh && point.y <= c.y + hh;
        }
    }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public class WWW
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// The file is read at once in the constructor, so a request is always done in this stub;
        /// Unity loads over the network asynchronously.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }

        /// <summary>
        /// The version is ignored and nothing is cached in this stub.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
    }
}
