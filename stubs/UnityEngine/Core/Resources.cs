// Stands in for UnityEngine.Resources and TextAsset. Load answers what player/ registers, or else a
// text file shipped in the program's Resources folder (src/Resources is copied there) as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }

        public string text { get { return content; } }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(content); } }

        public override string ToString() { return content; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

        /// <summary>For player/: what Load(path) answers, as an asset under a Resources folder would.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        internal static void Clear() { registered.Clear(); }

        /// <summary>Every loaded object of the type, inactive ones and assets included.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindObjects(type, false, true); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (registered.TryGetValue(path, out found) && Object.IsAlive(found) && systemTypeInstance.IsInstanceOfType(found)) return found;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                TextAsset asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                registered[path] = asset;
                return asset;
            }
            return null;
        }
    }
}
