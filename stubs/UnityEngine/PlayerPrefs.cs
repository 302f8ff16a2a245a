// Stands in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath
// (written by Save and on Application.Quit, as Unity does).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unity's DeleteKey and DeleteAll have no counterpart in this stub.
	/// </summary>
	public static class PlayerPrefs
	{
		// key -> [kind ("int", "float" or "string"), value]
		static Dictionary<string, string[]> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return prefs;
			}
		}

		internal static void Unload() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string[] v;
			return Prefs.TryGetValue(key, out v) && v[0] == "int" ? int.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string[] v;
			return Prefs.TryGetValue(key, out v) && v[0] == "float" ? float.Parse(v[1], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string[] v;
			return Prefs.TryGetValue(key, out v) && v[0] == "string" ? v[1] : defaultValue;
		}

		public static void SetInt(string key, int value) { Prefs[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }
		public static void SetFloat(string key, float value) { Prefs[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { Prefs[key] = new[] { "string", value }; }

		public static void Save()
		{
			if (prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}
	}
}
