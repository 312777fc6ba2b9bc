// Stand-in for PreviewLabs.PlayerPrefs, a file-backed preference store: values live in memory,
// are read from one file under Application.persistentDataPath on first use and written there on
// Flush.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (System.IO.File.Exists(File))
                    foreach (string line in System.IO.File.ReadAllLines(File))
                    {
                        string[] kv = line.Split('\t');
                        values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
                    }
                return values;
            }
        }

        /// <summary>Drops what is in memory, so the next use reads the file again (a restart).</summary>
        internal static void Forget() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : 0;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void DeleteAll() => Values.Clear();
        public static void Flush()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllLines(File, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
    }
}
