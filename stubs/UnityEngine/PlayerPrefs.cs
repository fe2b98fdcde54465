// Stand-in for the engine's UnityEngine.PlayerPrefs (not the engine's code): saved values by key, each an int, a
// float or a string, kept in PlayerPrefs.json in Application.persistentDataPath and written on every change.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static JObject values;
        static string loadedFrom;

        // The values of the current data folder, read again when the folder changes.
        static JObject Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (values == null || loadedFrom != file)
            {
                values = File.Exists(file) ? Read(file) : new JObject();
                loadedFrom = file;
            }
            return values;
        }

        static JObject Read(string file)
        {
            try { return JObject.Parse(File.ReadAllText(file)); }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs: unreadable " + file + " (" + e.Message + "), starting empty");
                return new JObject();
            }
        }

        static void Write()
        {
            string tmp = loadedFrom + ".tmp";
            File.WriteAllText(tmp, values.ToString(Formatting.Indented));
            File.Move(tmp, loadedFrom, true);
        }

        static void Set(string key, JToken value)
        {
            lock (gate)
            {
                Values()[key] = value;
                Write();
            }
        }

        static JToken Get(string key, JTokenType type)
        {
            lock (gate)
            {
                var v = Values()[key];
                return v != null && v.Type == type ? v : null;
            }
        }

        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value ?? ""));

        /// <summary>The int kept under key; defaultValue if there is none, or the key holds another kind.</summary>
        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer)?.Value<int>() ?? defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, JTokenType.Float)?.Value<float>() ?? defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String)?.Value<string>() ?? defaultValue;
    }
}
