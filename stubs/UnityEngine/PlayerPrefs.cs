// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>Small typed values kept in one JSON file ({"string":{...},"int":{...},"float":{...}}) whose path is the
	/// environment variable PROGRAM_PREFS_FILE, by default LocalApplicationData/Program/playerprefs.json. The file is read
	/// on first use and written by Save (and on EngineLoop.Quit); EngineLoop.Reset forgets what was read.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> m_values;
		static string m_path;

		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
		public static void SetString(string key, string value) => Values()[key] = value ?? "";
		public static void SetInt(string key, int value) => Values()[key] = value;
		public static void SetFloat(string key, float value) => Values()[key] = value;
		public static bool HasKey(string key) => Values().ContainsKey(key);
		public static void DeleteKey(string key) => Values().Remove(key);

		/// <summary>Writes all values to the file.</summary>
		public static void Save()
		{
			Values();
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_path)));
				Dictionary<string, Dictionary<string, object>> doc = new Dictionary<string, Dictionary<string, object>>
				{
					["string"] = Section<string>(),
					["int"] = Section<int>(),
					["float"] = Section<float>(),
				};
				JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
				File.WriteAllText(m_path + ".tmp", JsonSerializer.Serialize(doc, options));
				File.Move(m_path + ".tmp", m_path, true);
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot write " + m_path + ": " + e.Message);
			}
		}

		static T Get<T>(string key, T defaultValue) => Values().TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		static Dictionary<string, object> Section<T>() => m_values.Where(p => p.Value is T).ToDictionary(p => p.Key, p => p.Value);

		static Dictionary<string, object> Values()
		{
			if (m_values != null)
				return m_values;
			m_values = new Dictionary<string, object>();
			m_path = Environment.GetEnvironmentVariable("PROGRAM_PREFS_FILE");
			if (string.IsNullOrEmpty(m_path))
				m_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program", "playerprefs.json");
			try
			{
				if (File.Exists(m_path))
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(m_path)))
						foreach (JsonProperty section in doc.RootElement.EnumerateObject())
							foreach (JsonProperty p in section.Value.EnumerateObject())
								m_values[p.Name] = section.Name == "int" ? p.Value.GetInt32() : section.Name != "float" ? p.Value.GetString()
									: (object)(p.Value.ValueKind == JsonValueKind.String ? float.Parse(p.Value.GetString(), CultureInfo.InvariantCulture) : p.Value.GetSingle());
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot read " + m_path + ": " + e.Message);
			}
			return m_values;
		}

		/// <summary>Drops the values read, so the next use reads the file again (from the current PROGRAM_PREFS_FILE).</summary>
		internal static void Forget() => m_values = null;
	}
}
