// Stand-in for UnityEngine.PlayerPrefs (Unity is not here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Key-value settings kept in a file in Application.persistentDataPath (written by Save, pause and quit).</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, string> sValues;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (sValues == null)
                {
                    string file = Path.Combine(Application.persistentDataPath, FileName);
                    sValues = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        /// <summary>The stored string, or "".</summary>
        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        /// <summary>The stored string, or the default.</summary>
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        /// <summary>Stores a string (kept in memory until Save).</summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>Writes the values to the file.</summary>
        public static void Save()
        {
            if (sValues == null)
            {
                return;
            }
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonSerializer.Serialize(sValues));
        }

        /// <summary>Forgets the values in memory (unsaved ones are lost); the next read loads the file.</summary>
        internal static void DropCache()
        {
            sValues = null;
        }
    }
}
