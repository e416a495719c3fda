// Stand-in for UnityEngine.Resources, TextAsset, AssetBundle and Caching: text assets from the output's Resources folder, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json" };
        // what an untyped load of missing art stands for, by the game's resource folder; elsewhere a prefab
        static readonly Dictionary<string, Type> artFolders = new Dictionary<string, Type>
        {
            { "Sound", typeof(AudioClip) }, { "Texture", typeof(Texture2D) }, { "Materials", typeof(Material) },
        };
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        /// <summary>The builder of a prefab the game loads by path (its components on plain objects), as the start
        /// registers scene builders; build returns an inactive root, which leaves the scene as an asset.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

        internal static void Forget() { loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out var asset) && asset) return asset;
            return loaded[(path, type)] = Find(path, type);
        }

        static Object Find(string path, Type type)
        {
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (var ext in textExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            if (type == typeof(TextAsset)) return null;
            if ((type == typeof(Object) || type == typeof(GameObject)) && prefabs.TryGetValue(path, out var build)) return Asset(build());
            if (type == typeof(Object) && artFolders.TryGetValue(path.Split('/')[0], out var kind)) type = kind;
            return Placeholder(type, Path.GetFileName(path));
        }

        // missing art: an empty prefab for GameObject loads, a blank instance of any other asset type
        internal static Object Placeholder(Type type, string name)
        {
            // a blank prefab: models carry an Animation, which the game plays on them
            if (type == typeof(Object) || type == typeof(GameObject)) { var go = new GameObject(name, false); go.AddComponent<Animation>(); return go; }
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, false).AddComponent(type);
            var blank = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        static GameObject Asset(GameObject root)
        {
            foreach (var go in root.Tree(true).ToList()) { go.inScene = false; Host.Unregister(go); }
            root.SetActive(true);
            return root;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override string ToString() { return text; }
    }

    // a bundle file cannot be read here: it holds no assets
    public class AssetBundle : Object
    {
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null; }
        public bool Contains(string name) { return false; }
        public Object Load(string name) { return null; }
        public Object Load(string name, Type type) { return null; }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }
}
