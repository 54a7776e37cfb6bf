// Stand-in for UnityEngine.PlayerPrefs: typed values kept in a line-based file between runs (not the real engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in one text file under the user profile, not in Unity's per-platform store,
        /// such as the registry on Windows or shared preferences on Android.
        /// </summary>
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cargame", "playerprefs.txt");
        static Dictionary<string, (char type, string value)> data;
        static readonly object gate = new object();

        /// The file the values live in (one "type<TAB>key<TAB>value" line each); setting it reloads.
        public static string FilePath { get => filePath; set { lock (gate) { filePath = value; data = null; } } }

        static Dictionary<string, (char type, string value)> Data()
        {
            if (data != null) return data;
            data = new Dictionary<string, (char type, string value)>();
            if (File.Exists(filePath))
                foreach (var line in File.ReadAllLines(filePath, Encoding.UTF8))
                {
                    var parts = line.Split('\t');
                    if (parts.Length == 3 && parts[0].Length == 1) data[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
                }
            return data;
        }
        static void Write()
        {
            var sb = new StringBuilder();
            foreach (var kv in data) sb.Append(kv.Value.type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(false));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each set or delete rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, char type, string value) { lock (gate) { Data()[key] = (type, value ?? ""); Write(); } }
        static string Get(string key, char type) { lock (gate) return Data().TryGetValue(key, out var v) && v.type == type ? v.value : null; }

        public static void SetString(string key, string value) => Set(key, 's', value);
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void DeleteKey(string key) { lock (gate) { if (Data().Remove(key)) Write(); } }
        public static void DeleteAll() { lock (gate) { Data().Clear(); Write(); } }
    }
}
