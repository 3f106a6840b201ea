// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in <persistentDataPath>/playerprefs.json, written through.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static JObject s_prefs;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static JObject Prefs
        {
            get
            {
                if (s_prefs == null)
                {
                    s_prefs = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
                }
                return s_prefs;
            }
        }

        internal static void Reset()
        {
            s_prefs = null;
        }

        public static bool HasKey(string key)
        {
            return Prefs[key] != null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken value = Prefs[key];
            return value != null && value.Type == JTokenType.Integer ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JToken value = Prefs[key];
            return value != null && value.Type == JTokenType.String ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Each set or delete rewrites the file at once, while Unity holds changes in memory
            // until Save or application quit.
            Prefs[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, Prefs.ToString());
        }
    }
}
