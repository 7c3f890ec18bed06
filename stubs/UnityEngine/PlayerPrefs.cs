// Stand-in for UnityEngine.PlayerPrefs (Unity 4 engine): kept in persistentDataPath/playerprefs.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store s_store;
        static string s_file;

        // Re-reads GAME_DATA_DIR on each access and reloads when it changed.
        static Store Data
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (file != s_file || s_store == null)
                {
                    s_file = file;
                    s_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                    if (s_store == null) s_store = new Store();
                }
                return s_store;
            }
        }

        public static void Save()
        {
            Store d = Data;
            File.WriteAllText(s_file, JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
        }
        static void Remove(Store d, string key) { d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each Set, DeleteKey and DeleteAll call writes the whole file at once, whereas Unity
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Store d = Data; Remove(d, key); d.ints[key] = value; Save(); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Store d = Data; Remove(d, key); d.floats[key] = value; Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Store d = Data; Remove(d, key); d.strings[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) { Store d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(Data, key); Save(); }
        public static void DeleteAll() { Store d = Data; d.ints.Clear(); d.floats.Clear(); d.strings.Clear(); Save(); }
    }
}
