// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (not the toolkit's code): only what the game's scripts call.
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
    /// <summary>
    /// Saved values kept through PlayerPrefs under the same keys, without encryption.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }
    }
}
