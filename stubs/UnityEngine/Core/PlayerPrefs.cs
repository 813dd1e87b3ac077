// Stands in for UnityEngine.PlayerPrefs: ints, floats and strings kept in PlayerPrefs.json under
// Application.persistentDataPath, read when first used and written by Save (and on quit).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        /// <summary>
        /// Keys live in one JSON file under persistentDataPath. Unity keeps them in a platform
        /// store instead, such as the Windows registry.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = FilePath;
                if (File.Exists(file))
                {
                    foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(file)))
                    {
                        switch (p.Value.Type)
                        {
                            case JTokenType.Integer: values[p.Key] = p.Value.Value<int>(); break;
                            case JTokenType.Float: values[p.Key] = p.Value.Value<float>(); break;
                            case JTokenType.String: values[p.Key] = p.Value.Value<string>(); break;
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>Drops what is held in memory; the next use reads the file again (Engine.Reset).</summary>
        internal static void Forget() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }
}
