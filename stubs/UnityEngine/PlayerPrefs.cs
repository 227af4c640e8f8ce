// Stand-in for Unity's PlayerPrefs: kept in the file PlayerPrefs.txt in the current folder, so that totals outlive a run.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Every Set rewrites the whole file at once, unlike Unity, which keeps changes in memory until
    /// PlayerPrefs.Save is called or the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        static string Get(string key, string missing) => Values.TryGetValue(key, out string v) ? v : missing;

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key) => int.Parse(Get(key, "0"), CultureInfo.InvariantCulture);
        public static float GetFloat(string key) => float.Parse(Get(key, "0"), CultureInfo.InvariantCulture);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            File.Delete(FileName);
        }
    }
}
