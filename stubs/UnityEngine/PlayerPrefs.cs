// Stand-in for UnityEngine.PlayerPrefs (Unity engine): int and float settings kept in a text file
// (one "key<TAB>int|float<TAB>value" line each) whose path the host sets with StubEngine.PrefsPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, (string kind, string value)> entries = new Dictionary<string, (string, string)>();
        static string path;

        internal static void StubSetPath(string file)
        {
            path = file;
            entries.Clear();
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 3) entries[parts[0]] = (parts[1], parts[2]);
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit; here every SetInt or
        /// SetFloat rewrites the whole file at once, and with no path set the values stay only in
        /// memory.
        /// </summary>
        static void Write()
        {
            if (string.IsNullOrEmpty(path)) return;
            var lines = new List<string>();
            foreach (var e in entries) lines.Add(e.Key + "\t" + e.Value.kind + "\t" + e.Value.value);
            File.WriteAllLines(path, lines);
        }

        public static bool HasKey(string key) => entries.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            entries.TryGetValue(key, out var e) && e.kind == "int" ? int.Parse(e.value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            entries.TryGetValue(key, out var e) && e.kind == "float" ? float.Parse(e.value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value)
        {
            entries[key] = ("int", value.ToString(CultureInfo.InvariantCulture));
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            entries[key] = ("float", value.ToString("R", CultureInfo.InvariantCulture));
            Write();
        }
    }
}
