// Stand-in for the Unity engine's assets: Resources (loaded from a folder `Resources/` on disk),
// TextAsset, Texture, Texture2D, RenderTexture, Shader, Material, AssetBundle and the requests that
// load them. A text file is a TextAsset; a prefab or other asset that is not found is a blank
// placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>Reads from RenderTexture.active; nothing is drawn, so the pixels stay blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        bool m_Created;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        public bool IsCreated() { return m_Created; }
        public bool Create() { m_Created = true; return true; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        /// <summary>The shader of that name: one instance a name.</summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; name = source.name; }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void CopyPropertiesFromMaterial(Material mat) { mainTexture = mat.mainTexture; color = mat.color; }
    }

    public static class Resources
    {
        /// <summary>The folder assets are loaded from: UNITY_RESOURCES_PATH, else Resources/ beside the
        /// program, else the nearest Resources/ folder up from the current directory.</summary>
        public static string Folder
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
                if (!string.IsNullOrEmpty(env)) return env;
                string here = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(here)) return here;
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "Resources");
                    if (Directory.Exists(p)) return p;
                }
                return here;
            }
        }

        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = Folder + "|" + path + "|" + type.FullName;
            if (s_Loaded.TryGetValue(key, out Object done) && done) return done;
            Object asset = LoadFile(path, type);
            if (asset != null) s_Loaded[key] = asset;
            return asset;
        }
        internal static void Forget() { s_Loaded.Clear(); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null); }

        static Object LoadFile(string path, Type type)
        {
            string name = Path.GetFileName(path);
            string file = FindFile(path);
            Type kind = file == null ? null : KindOf(Path.GetExtension(file).ToLowerInvariant());
            if (kind != null && !type.IsAssignableFrom(kind)) kind = null;
            if (kind == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file)) { name = name };
            if (kind != null) return Placeholder(kind, name);
            if (type == typeof(TextAsset)) return null;
            return Placeholder(type, name);
        }
        /// <summary>The asset type a file stands for, by its extension, as Unity imports it.</summary>
        internal static Type KindOf(string ext)
        {
            switch (ext)
            {
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof(Texture2D);
                case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".prefab": return typeof(GameObject);
                default: return typeof(TextAsset);
            }
        }
        static string FindFile(string path)
        {
            string full = Path.Combine(Folder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
        }
        /// <summary>A blank asset of the type asked for, named after the path: a prefab is a GameObject outside the scene.</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true) { m_Placeholder = true };
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true) { m_Placeholder = true };
                return go.AddComponent(type);
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle) : base(null) { assetBundle = bundle; }
        public AssetBundle assetBundle { get; private set; }
    }

    /// <summary>A bundle of assets made from bytes: a zip's entries are its assets (text files as
    /// TextAssets, named after the entry), other bytes are one TextAsset.</summary>
    public class AssetBundle : Object
    {
        readonly List<Object> m_Assets = new List<Object>();
        public Object mainAsset { get { return m_Assets.FirstOrDefault(); } }

        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            if (binary != null && binary.Length > 4 && binary[0] == 'P' && binary[1] == 'K')
            {
                using (var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name.Length > 0))
                    {
                        var ms = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(ms);
                        // Each entry is an asset of the kind its extension tells (as Resources' files are).
                        string name = Path.GetFileNameWithoutExtension(e.Name);
                        Type kind = Resources.KindOf(Path.GetExtension(e.Name).ToLowerInvariant());
                        bundle.m_Assets.Add(kind == typeof(TextAsset) ? new TextAsset(ms.ToArray()) { name = name } : Resources.Placeholder(kind, name));
                    }
            }
            else if (binary != null) bundle.m_Assets.Add(new TextAsset(binary));
            return new AssetBundleCreateRequest(bundle);
        }
        public void Unload(bool unloadAllLoadedObjects) { m_Assets.Clear(); }
    }
}
