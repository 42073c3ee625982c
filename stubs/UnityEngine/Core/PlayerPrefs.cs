// Stand-in for Unity's PlayerPrefs, not Unity's own code: the values are kept in memory and, when
// FilePath is set, in that one JSON file (read by Load, written by Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file Load reads and Save writes; null keeps the values in memory only.</summary>
        public static string FilePath;

        /// <summary>Each key holds an int, a float or a string; Get of another type gives the default.</summary>
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        class Stored
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static void DeleteAll() { values.Clear(); }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        /// <summary>Writes every value to FilePath (nothing when it is null).</summary>
        public static void Save()
        {
            if (FilePath == null) return;
            Stored stored = new Stored();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (pair.Value is int) stored.Ints[pair.Key] = (int)pair.Value;
                else if (pair.Value is float) stored.Floats[pair.Key] = (float)pair.Value;
                else stored.Strings[pair.Key] = (string)pair.Value;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored, options));
        }

        /// <summary>Replaces the values in memory with those in FilePath (none when it is missing or empty).</summary>
        public static void Load()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            string text = File.ReadAllText(FilePath);
            if (text.Trim() == "") return;
            Stored stored = JsonSerializer.Deserialize<Stored>(text, options);
            foreach (KeyValuePair<string, int> pair in stored.Ints) values[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, float> pair in stored.Floats) values[pair.Key] = pair.Value;
            foreach (KeyValuePair<string, string> pair in stored.Strings) values[pair.Key] = pair.Value;
        }
    }
}
