// Stand-in for the Unity engine's PlayerPrefs: kept in a file, one "key<TAB>value" a line, so that
// the values survive a restart.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string file = "player.prefs";
        static Dictionary<string, string> values;

        // Where the values are kept; the host or a test sets it before the first use.
        public static string path
        {
            get { return file; }
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                }
            }
            return values;
        }

        static void Set(string key, string value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            // Each set rewrites the file, whereas Unity keeps changes in memory until Save or
            // quit.
            File.WriteAllLines(file, lines);
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            // A string stored by SetString that parses as a number reads back here, where Unity
            // would give 0.
            return HasKey(key) && int.TryParse(values[key], out int n) ? n : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? values[key] : "";
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }
}
