// Stands in for Unity's engine API (UnityEngine.PlayerPrefs): kept in one JSON file named by the environment variable
// GAME_PLAYERPREFS, written at every change so that a restart keeps the player (in memory only when it is unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; }
			public Dictionary<string, float> floats { get; set; }
			public Dictionary<string, string> strings { get; set; }
		}

		static JsonSerializerOptions s_Options = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
		static Store s_Store;
		static string s_Path;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? null : path;
			}
		}

		static Store Prefs
		{
			get
			{
				string path = FilePath;
				if (s_Store == null || path != s_Path)
				{
					s_Path = path;
					s_Store = null;
					if (path != null && File.Exists(path))
						s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), s_Options);
					if (s_Store == null)
						s_Store = new Store();
					if (s_Store.ints == null)
						s_Store.ints = new Dictionary<string, int>();
					if (s_Store.floats == null)
						s_Store.floats = new Dictionary<string, float>();
					if (s_Store.strings == null)
						s_Store.strings = new Dictionary<string, string>();
				}
				return s_Store;
			}
		}

		/// <summary>
		/// The store is written through a temporary file and a rename each time this runs. Unity
		/// writes its prefs to the platform's own storage only on Save and when the application
		/// quits.
		/// </summary>
		static void Write()
		{
			if (s_Path == null)
				return;
			string temp = s_Path + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(s_Store, s_Options));
			File.Move(temp, s_Path, true);
		}

		static void Forget(Store store, string key)
		{
			store.ints.Remove(key);
			store.floats.Remove(key);
			store.strings.Remove(key);
		}

		// --- values

		public static void SetInt(string key, int value)
		{
			Store store = Prefs;
			Forget(store, key);
			store.ints[key] = value;
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Store store = Prefs;
			Forget(store, key);
			store.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Store store = Prefs;
			Forget(store, key);
			store.strings[key] = value ?? "";
			Write();
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return Prefs.floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Prefs.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static bool HasKey(string key)
		{
			Store store = Prefs;
			return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Forget(Prefs, key);
			Write();
		}

		public static void Save()
		{
			if (Prefs != null)
				Write();
		}

	}
}
