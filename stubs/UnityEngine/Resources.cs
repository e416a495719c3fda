// Stand-in for UnityEngine.Resources, TextAsset, AssetBundle and Caching: text assets from the output's Resources folder, blank placeholders for art, bundles in the CDN stand-in's form.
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

        // a bundle's art: the prefab the start registered at its path, else a blank one carrying the
        // components that the bundle names (the game's own types, found by name)
        internal static Object Art(string path, Type type, string[] components)
        {
            Object art = Find(path, type);
            foreach (string component in components)
                if (art is GameObject go)
                {
                    Component added = go.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component)).First(t => t != null));
                    // as a prefab's component is read back: its array fields empty, not missing
                    foreach (var field in added.GetType().GetFields().Where(f => f.FieldType.IsArray && f.GetValue(added) == null))
                        field.SetValue(added, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
            return art;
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

    // a bundle file as the CDN stand-in writes it: a count, then each asset's name, the resource path
    // of its art (a prefab the start registered, else blank), the components its prefab carries (by
    // type name, comma-separated) and the length and bytes of a text asset (-1 for art); anything
    // else is not a bundle
    public class AssetBundle : Object
    {
        readonly Dictionary<string, (string Path, string Components, byte[] Bytes)> assets = new Dictionary<string, (string, string, byte[])>();
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static AssetBundle Read(byte[] data, string name)
        {
            var bundle = new AssetBundle { name = name };
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        string asset = reader.ReadString(), path = reader.ReadString(), components = reader.ReadString();
                        int length = reader.ReadInt32();
                        bundle.assets[asset] = (path, components, length < 0 ? null : reader.ReadBytes(length));
                    }
            }
            catch (Exception) { return null; }
            return bundle;
        }

        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? Read(File.ReadAllBytes(path), Path.GetFileName(path)) : null; }
        public bool Contains(string name) { return assets.ContainsKey(name); }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            if (destroyed || !assets.TryGetValue(name, out var asset)) return null;
            if (loaded.TryGetValue(name, out var done) && done) return done;
            if (asset.Bytes != null) return loaded[name] = new TextAsset(asset.Bytes) { name = name };
            return loaded[name] = Resources.Art(asset.Path, type, asset.Components.Split(',', StringSplitOptions.RemoveEmptyEntries));
        }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    // the downloads LoadFromCacheOrDownload keeps, a folder of the data folder
    public static class Caching
    {
        internal static string Folder { get { return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Cache")).FullName; } }
        public static bool ready { get { return true; } }
        public static bool CleanCache()
        {
            foreach (string file in Directory.GetFiles(Folder)) File.Delete(file);
            return true;
        }
    }
}
