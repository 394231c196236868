// Stand-in for UnityEngine.Resources and TextAsset (Unity engine) over the repo's Resources/
// folder (copied beside the program): a data file gives a TextAsset, `<path>.prefab` gives a
// GameObject built from its text view (see Prefab.cs), any other GameObject, sprite, texture,
// clip or material is missing art and gives a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] dataExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt", "" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // the folder that holds the data files and views; the host and the tests may point it elsewhere
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = Find(path, systemTypeInstance);
            if (result != null) cache[key] = result;
            return result;
        }

        static Object Find(string path, Type type)
        {
            string file = Path.Combine(Root, path.Replace('\\', '/'));
            string prefab = file + ".prefab";
            bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsObject && File.Exists(prefab))
            {
                GameObject go = Prefab.Build(ViewLines(prefab), Path.GetFileName(path));
                return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in dataExtensions)
                    if (File.Exists(file + ext))
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
            if (type == typeof(TextAsset)) return null;
            return Placeholder(path, type == typeof(Object) ? typeof(GameObject) : type);
        }

        // a view's line `load <path>` brings in the lines of the view Resources/<path>.prefab, so a
        // view may be another view with lines of its own added
        static string[] ViewLines(string file)
        {
            return File.ReadAllLines(file).SelectMany(l => l.StartsWith("load ") ? ViewLines(Path.Combine(Root, l.Substring(5).Trim() + ".prefab")) : new[] { l }).ToArray();
        }

        // missing art: a blank object of the asked type, named after the path
        internal static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject)) return new GameObject(name, false) { isAsset = true };
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, false) { isAsset = true };
                return go.AddComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct()
                .Select(n => Load<T>(path + "/" + n)).Where(o => o != null).ToArray();
        }
        public static Object[] LoadAll(string path) { return LoadAll<Object>(path); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest();
            req.onDone = () => req.asset = Load(path, type);
            EngineLoop.AddOperation(req);
            return req;
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            EngineLoop.AddOperation(op);
            return op;
        }
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
