// Stand-in for Unity's PlayerPrefs: kept in a text file in Application.persistentDataPath, written on each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (values.Remove(key)) Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }

        /// <summary>
        /// Unity keeps prefs in platform storage; here each entry is one tab-separated line of type
        /// letter (i, f, s), escaped key and escaped value, with floats in round-trip form.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                            : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>
        /// Unlike Unity, which loads prefs by itself, this store stays empty until Load runs, and
        /// Load first drops every value.
        /// </summary>
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), text = Unescape(p[2]);
                if (p[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (p[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else values[key] = text;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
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
    }
}
