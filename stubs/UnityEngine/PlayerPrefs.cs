// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Small typed values kept in one JSON file ({"string":{...},"int":{...},"float":{...}}) whose path is the
    /// environment variable PROGRAM_PREFS_FILE, by default LocalApplicationData/Program/playerprefs.json.
    /// The file is read on first use and written by Save (and on EngineLoop.Quit); EngineLoop.Reset forgets what was read.
    /// </summary>
    public static class PlayerPrefs
    {
        #region Fields
        const string PathVariable = "PROGRAM_PREFS_FILE";

        static Dictionary<string, string> m_strings;
        static Dictionary<string, int> m_ints;
        static Dictionary<string, float> m_floats;
        static string m_path;
        #endregion

        #region Strings
        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            Load();
            string v;
            return m_strings.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load();
            Remove(key);
            m_strings[key] = value ?? string.Empty;
        }
        #endregion

        #region Numbers
        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Load();
            int v;
            return m_ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Load();
            Remove(key);
            m_ints[key] = value;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            Load();
            float v;
            return m_floats.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Load();
            Remove(key);
            m_floats[key] = value;
        }
        #endregion

        #region Keys
        public static bool HasKey(string key)
        {
            Load();
            return m_strings.ContainsKey(key) || m_ints.ContainsKey(key) || m_floats.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Load();
            Remove(key);
        }

        public static void DeleteAll()
        {
            Load();
            m_strings.Clear();
            m_ints.Clear();
            m_floats.Clear();
        }

        static void Remove(string key)
        {
            m_strings.Remove(key);
            m_ints.Remove(key);
            m_floats.Remove(key);
        }
        #endregion

        #region File
        /// <summary>Writes all values to the file.</summary>
        public static void Save()
        {
            Load();
            try
            {
                string dir = Path.GetDirectoryName(m_path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                Dictionary<string, object> doc = new Dictionary<string, object>();
                doc["string"] = m_strings;
                doc["int"] = m_ints;
                doc["float"] = m_floats;
                string tmp = m_path + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(doc, new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals }));
                File.Move(tmp, m_path, true);
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot write " + m_path + ": " + e.Message);
            }
        }

        static string FilePath()
        {
            string path = Environment.GetEnvironmentVariable(PathVariable);
            if (!string.IsNullOrEmpty(path))
                return path;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "playerprefs.json");
        }

        static void Load()
        {
            if (m_strings != null)
                return;
            m_path = FilePath();
            m_strings = new Dictionary<string, string>();
            m_ints = new Dictionary<string, int>();
            m_floats = new Dictionary<string, float>();
            if (!File.Exists(m_path))
                return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(m_path)))
                {
                    JsonElement section;
                    if (doc.RootElement.TryGetProperty("string", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            m_strings[p.Name] = p.Value.GetString();
                    if (doc.RootElement.TryGetProperty("int", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            m_ints[p.Name] = p.Value.GetInt32();
                    if (doc.RootElement.TryGetProperty("float", out section))
                        foreach (JsonProperty p in section.EnumerateObject())
                            m_floats[p.Name] = p.Value.ValueKind == JsonValueKind.String ? float.Parse(p.Value.GetString(), CultureInfo.InvariantCulture) : p.Value.GetSingle();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot read " + m_path + ": " + e.Message);
            }
        }

        /// <summary>Drops the values read, so the next use reads the file again (from the current PROGRAM_PREFS_FILE).</summary>
        internal static void Forget()
        {
            m_strings = null;
            m_ints = null;
            m_floats = null;
            m_path = null;
        }
        #endregion
    }
}
