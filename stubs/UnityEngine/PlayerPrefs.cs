// Stands in for Unity's PlayerPrefs: kept in memory, Save() writes them to one file ($ANGRYGRANRUN_PREFS or local app data), read back at first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("ANGRYGRANRUN_PREFS");
				if (!string.IsNullOrEmpty(path))
					return path;
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AngryGranRun", "prefs.txt");
			}
		}

		// One line a key: type letter, key and value, the last two escaped.
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null)
					return s_Values;
				s_Values = new Dictionary<string, object>();
				if (!File.Exists(FilePath))
					return s_Values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] parts = line.Split(' ');
					if (parts.Length != 3)
						continue;
					string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
					if (parts[0] == "i")
						s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f")
						s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						s_Values[key] = text;
				}
				return s_Values;
			}
		}

		/// <summary>
		/// Unity's PlayerPrefs has no such member: this one drops the in-memory values without
		/// writing them, so the next access rereads them from the file, or starts empty if there is
		/// none.
		/// </summary>
		internal static void Reset() { s_Values = null; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(type + " " + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(text));
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		// A key of another type reads as the default, as in Unity.
		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}
	}
}
