// Stands in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>Key-value store kept between runs in Application.persistentDataPath/PlayerPrefs.json; every change is written at once.</summary>
	public static class PlayerPrefs
	{
		private sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store s_store;
		private static string s_file;

		private static Store Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_store == null || s_file != file)
				{
					s_file = file;
					s_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
				}
				return s_store;
			}
		}

		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }

		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue) { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }

		public static void DeleteKey(string key) { Remove(key); Save(); }

		public static void DeleteAll()
		{
			Store data = Data;
			data.ints.Clear();
			data.strings.Clear();
			Save();
		}

		public static void Save()
		{
			Store data = Data;
			File.WriteAllText(s_file, JsonSerializer.Serialize(data));
		}

		private static void Remove(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
		}
	}
}
