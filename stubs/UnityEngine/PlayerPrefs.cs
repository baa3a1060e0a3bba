// Stand-in for the Unity engine's PlayerPrefs: kept in PlayerPrefs.json in the working folder.
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FileName) ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Values reach the file only through Save or DeleteAll; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FileName, JsonMapper.ToJson(Values));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
