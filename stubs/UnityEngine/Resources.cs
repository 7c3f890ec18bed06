// Stand-in for UnityEngine.Resources (Unity 4 engine): loads from <project>/Resources by path, cached.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] TextureExt = { ".png", ".jpg", ".jpeg", ".tga", ".psd" };
        static readonly string[] AudioExt = { ".wav", ".ogg", ".mp3" };

        // path.json -> prefab GameObject (a template, not in the scene); .png/.jpg -> blank Texture2D;
        // .wav/.ogg/.mp3 -> AudioClip; .mat -> blank Material; any other file (given with or without
        // extension) -> TextAsset.
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (!s_cache.TryGetValue(path, out o) || Object.IsNull(o))
            {
                o = LoadFile(path);
                if (o == null) return null;
            }
            if (systemTypeInstance == typeof(Sprite) && o is Texture2D)
            {
                Texture2D t = (Texture2D)o;
                return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            s_cache.Clear();
            return new AsyncOperation();
        }

        static Object LoadFile(string path)
        {
            string dir = Path.Combine(Engine.Root, "Resources");
            string basePath = Path.Combine(dir, path);
            string name = Path.GetFileName(path);
            if (File.Exists(basePath + ".json"))
                return SceneLoader.LoadPrefab(basePath + ".json", root => s_cache[path] = root);
            Object o = null;
            foreach (string ext in TextureExt)
                if (File.Exists(basePath + ext)) { o = LoadTexture(basePath + ext, name); break; }
            if (o == null)
                foreach (string ext in AudioExt)
                    if (File.Exists(basePath + ext)) { o = new AudioClip { name = name }; break; }
            if (o == null && File.Exists(basePath + ".mat")) o = new Material((Shader)null) { name = name };
            if (o == null && File.Exists(basePath) && !path.EndsWith(".json"))
                o = new TextAsset { name = Path.GetFileNameWithoutExtension(path), m_bytes = File.ReadAllBytes(basePath) };
            if (o == null && Directory.Exists(Path.GetDirectoryName(basePath)))
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(basePath), name + ".*"))
                {
                    o = new TextAsset { name = name, m_bytes = File.ReadAllBytes(f) };
                    break;
                }
            if (o != null) s_cache[path] = o;
            return o;
        }

        static Texture2D LoadTexture(string file, string name)
        {
            Texture2D t = new Texture2D { name = name };
            byte[] b = File.ReadAllBytes(file);
            // PNG header: width and height are big-endian ints at bytes 16 and 20.
            if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                t.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                t.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
            }
            return t;
        }
    }
}
