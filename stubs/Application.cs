// Stand-in for Unity's PlayerPrefs (kept in a text file, written at each change), Application
// (LoadLevel at the frame's end; OpenURL printed for the host's browser) and Debug (lines on the
// host's output). Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        /// <summary>Reads the prefs file, or starts empty when there is none.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0); }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        /// <summary>
        /// Rewrites the whole file at each Set; Unity's PlayerPrefs writes to disk on Save or on
        /// quit.
        /// </summary>
        private static void Set(string key, string value)
        {
            values[key] = value;
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Engine.pendingLevel = index; }

        public static void OpenURL(string url) { Engine.Out.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Out.WriteLine(message); }

        /// <summary>
        /// Warnings and errors print as plain lines like Log; Unity records them with their own log
        /// type.
        /// </summary>
        public static void LogWarning(object message) { Engine.Out.WriteLine(message); }

        public static void LogError(object message) { Engine.Out.WriteLine(message); }

        /// <summary>
        /// Draws nothing, where Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }
}
