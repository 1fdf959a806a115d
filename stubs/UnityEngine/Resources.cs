// Stand-in for Unity's Resources and the asset types it gives (no engine here): TextAsset, Sprite, Texture,
// Texture2D, Material, Shader, AudioClip. Resources reads the "Resources" folder beside the program:
// "<path>.prefab" is a view file (UnityEngine.ViewLoader builds the template object), "<path>.json/.txt/.bytes"
// a TextAsset; art that has no file is a blank placeholder named after the path's last part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes" };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The asset at path of the asked type: a view's template GameObject (or a component on its root), a
        /// TextAsset, else for art (Sprite, Texture, AudioClip, Material, GameObject, ...) a blank placeholder;
        /// null for no file when no type (or a TextAsset or a component) is asked.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException("path");
            Type type = systemTypeInstance ?? typeof(Object);
            lock (s_Cache)
            {
                Object asset;
                string key = path + "|" + type.AssemblyQualifiedName;
                if (s_Cache.TryGetValue(key, out asset)) return asset;
                asset = Find(path, type);
                if (asset != null) s_Cache[key] = asset;
                return asset;
            }
        }

        static Object Find(string path, Type type)
        {
            // Views that differ only in art ("RoadCar_1" ... "RoadCar_90") share one file, "RoadCar_#".
            if (!File.Exists(Path.Combine(Root, path) + ".prefab") && File.Exists(Path.Combine(Root, Regex.Replace(path, @"_\d+$", "_#")) + ".prefab"))
                path = Regex.Replace(path, @"_\d+$", "_#");
            string file = Path.Combine(Root, path);
            bool wantsObject = type == typeof(Object);
            if (File.Exists(file + ".prefab") && (wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                GameObject view;
                string key = path + "|prefab";
                Object cached;
                if (s_Cache.TryGetValue(key, out cached)) view = (GameObject)cached;
                else
                {
                    view = ViewLoader.Load(file + ".prefab", path);
                    view.m_IsAsset = true;
                    s_Cache[key] = view;
                }
                return type == typeof(GameObject) || wantsObject ? view : view.GetComponent(type);
            }
            if (wantsObject || type == typeof(TextAsset))
            {
                foreach (string ext in s_TextExtensions)
                {
                    if (!File.Exists(file + ext)) continue;
                    var text = new TextAsset(File.ReadAllBytes(file + ext));
                    text.m_Name = Path.GetFileName(path);
                    text.m_IsAsset = true;
                    return text;
                }
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            return Placeholder(Path.GetFileName(path), type);
        }

        /// <summary>Missing art: a blank object of the asked type named after the path.</summary>
        static Object Placeholder(string name, Type type)
        {
            Object asset;
            if (type == typeof(GameObject)) asset = GameObject.CreateAsset(name);
            else if (type == typeof(Sprite)) asset = Sprite.Create(Blank(name), new Rect(0f, 0f, 0f, 0f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Texture) || type == typeof(Texture2D)) asset = Blank(name);
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Standard"));
            else asset = (Object)Cloner.Create(type);
            asset.m_Name = name;
            asset.m_IsAsset = true;
            return asset;
        }

        static Texture2D Blank(string name)
        {
            var t = new Texture2D(0, 0);
            t.m_Name = name;
            t.m_IsAsset = true;
            return t;
        }
    }

    public class TextAsset : Object
    {
        [NonSerialized] byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>The file's text (UTF-8, without a byte order mark).</summary>
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        protected Texture()
        {
        }

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] Rect m_Rect;

        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Rect = rect };
        }

        public Rect rect { get { return m_Rect; } }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The shader of that name (one object per name; nothing is compiled or drawn).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s))
                {
                    s = new Shader { m_Name = name, m_IsAsset = true };
                    s_Shaders[name] = s;
                }
                return s;
            }
        }
    }

    /// <summary>Keeps its main texture and the float/vector properties set on it.</summary>
    public class Material : Object
    {
        [SerializeField] Texture m_MainTexture;
        [NonSerialized] readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();

        public Material(Shader shader)
        {
            m_Name = shader != null ? shader.name : "";
        }

        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero; }
    }

    /// <summary>A clip's name; no samples.</summary>
    public sealed class AudioClip : Object
    {
    }
}
