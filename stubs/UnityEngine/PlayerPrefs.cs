// Stand-in for Unity 4 UnityEngine: PlayerPrefs
using System;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static void SetInt(string key, int value) { }
        public static void SetFloat(string key, float value) { }
        public static void SetString(string key, string value) { }
        public static int GetInt(string key, int defaultValue) { return 0; }
        public static float GetFloat(string key, float defaultValue) { return 0f; }
        public static string GetString(string key, string defaultValue) { return null; }
        public static void Save() { }
        public static void DeleteAll() { }
    }
}
