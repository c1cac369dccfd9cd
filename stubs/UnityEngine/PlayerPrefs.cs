// Stand-in for UnityEngine.PlayerPrefs: keys kept in a file under Application.persistentDataPath, so a save outlives the run.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> store;

        static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Loaded
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return store;
            }
        }

        internal static void Forget() { store = null; }

        public static bool HasKey(string key) { return Loaded.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Loaded.Remove(key);
            Save();
        }

        public static void SetString(string key, string value)
        {
            Loaded[key] = value;
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return Loaded.TryGetValue(key, out value) ? value : "";
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.PersistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Loaded));
        }
    }
}
