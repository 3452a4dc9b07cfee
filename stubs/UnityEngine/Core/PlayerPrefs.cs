// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static readonly object s_lock = new object();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void ClearCache()
        {
            lock (s_lock) s_values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        var root = JObject.Parse(File.ReadAllText(FilePath));
                        foreach (var p in root.Properties())
                        {
                            var o = p.Value as JObject;
                            if (o == null) continue;
                            var type = (string)o["t"];
                            var v = o["v"];
                            if (type == "i") s_values[p.Name] = (int)v;
                            else if (type == "f") s_values[p.Name] = (float)v;
                            else s_values[p.Name] = (string)v;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
                }
                return s_values;
            }
        }

        static void Set(string key, object value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                // Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
                // and writes them to disk on Save or when the application quits.
                Write();
            }
        }

        static void Write()
        {
            var root = new JObject();
            foreach (var kv in Values)
            {
                var o = new JObject();
                if (kv.Value is int) { o["t"] = "i"; o["v"] = (int)kv.Value; }
                else if (kv.Value is float) { o["t"] = "f"; o["v"] = (float)kv.Value; }
                else { o["t"] = "s"; o["v"] = (string)kv.Value; }
                root[kv.Key] = o;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, root.ToString());
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
            }
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            lock (s_lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_lock) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                if (Values.Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (s_lock) Write();
        }
    }
}
