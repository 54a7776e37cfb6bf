// Stand-in for UnityEngine's assets and loading: Texture(2D), RenderTexture, Material, Font, TextAsset, WWW, Resources (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int w = 64, h = 64;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
    }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public TextureFormat format { get; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
        /// <summary>
        /// ReadPixels and Apply do nothing. Pixels are not copied from RenderTexture.active as in
        /// Unity, so the texture keeps its earlier pixels.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public Color32[] GetPixels32() => pixels ??= new Color32[w * h];
        public void SetPixels32(Color32[] colors) => pixels = colors;
        public void Apply() { }
        // Reads the size of a PNG; other data leaves the size as it is.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is recognized. Unity also decodes JPG, but here such data returns
            // false and leaves the size and pixels untouched.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            // Pixels are not decoded. After a load, GetPixels32 returns a fresh array of default
            // transparent-black pixels of the new size, not the image Unity would decode.
            pixels = null;
            return true;
        }
        public byte[] EncodeToPNG()
        {
            var px = GetPixels32();
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++) { var p = px.Length > y * w + x ? px[y * w + x] : default; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a); }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void BE(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BE(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head); s.Write(data);
            uint crc = 0xFFFFFFFF;
            foreach (var b in head.Skip(4).Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BE(tail, 0, (int)~crc);
            s.Write(tail);
        }
    }

    public class RenderTexture : Texture
    {
        public int depth;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material { name = "Font Material", mainTexture = new Texture2D(256, 256) };
        /// <summary>
        /// Does nothing, whereas Unity adds the characters' glyphs to the font texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0) { }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public override string ToString() => text;
    }

    // Downloads on a background task: file:// URLs from disk, http(s) with HttpClient. `yield return www` waits until isDone.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] data;

        public string url { get; }
        public WWW(string url)
        {
            this.url = url;
            Task.Run(() =>
            {
                try { data = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? File.ReadAllBytes(LocalPath(url)) : client.GetByteArrayAsync(url).GetAwaiter().GetResult(); }
                catch (Exception e) { data = new byte[0]; error = e.Message; }
                done = true;
            });
        }
        static string LocalPath(string url)
        {
            var p = Uri.UnescapeDataString(url.Substring(5));
            while (p.StartsWith("//")) p = p.Substring(1);
            if (p.Length > 2 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
            return p;
        }
        public bool isDone => done;
        public string error { get; private set; }
        public Texture2D texture { get { var t = new Texture2D(8, 8); if (done) t.LoadImage(data); return t; } }
        public void Dispose() { }
    }

    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// The repository folder holding src/Assets/Resources (default: found walking up from the program's folder).
        public static string Root { get => root ??= FindRoot(); set { root = value; cache.Clear(); } }
        static string FindRoot()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Resources"))) return d.FullName;
            return Directory.GetCurrentDirectory();
        }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var hit) && hit) return hit;
            var file = Locate(path);
            if (file == null) return null;
            var name = Path.GetFileNameWithoutExtension(file);
            Object obj;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": obj = ViewFormat.Parse(File.ReadAllText(file), file); break;
                // Example: a .jpg resource loads as a 64×64 texture, since LoadImage only reads
                // PNG sizes.
                case ".png": case ".jpg": case ".jpeg": { var t = new Texture2D(64, 64); t.LoadImage(File.ReadAllBytes(file)); obj = t; break; }
                // Audio files give an AudioClip whose length stays at the 1-second default,
                // whatever the file holds. Unity reports the decoded length.
                case ".wav": case ".ogg": case ".mp3": obj = new AudioClip(); break;
                default: obj = new TextAsset(File.ReadAllBytes(file)); break;
            }
            if (!(obj is GameObject)) obj.name = name;
            return cache[path] = obj;
        }

        // Case-insensitive lookup of src/Assets/Resources/<path>.<any extension but .meta>.
        static string Locate(string path)
        {
            var dir = Path.Combine(Root, "src", "Assets", "Resources");
            var parts = path.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                var exact = Path.Combine(dir, parts[i]);
                dir = Directory.Exists(exact) ? exact
                    : Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            if (!Directory.Exists(dir)) return null;
            var last = parts[^1];
            var files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && string.Equals(Path.GetFileNameWithoutExtension(f), last, StringComparison.OrdinalIgnoreCase)).ToList();
            return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == last) ?? files.FirstOrDefault();
        }
    }
}
