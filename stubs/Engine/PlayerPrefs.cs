// Stand-in for the Unity engine, written for this project from the game's calls (not the engine's code):
// PlayerPrefs (kept in a text file) and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Saved key/values, in EngineHost.prefsFile: one "key TAB type TAB value" a line, written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		#region Public.
		/// <summary>
		/// Each Set call and DeleteKey rewrites the whole prefs file at once, unlike Unity, which
		/// keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "f");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Get(key, "s");
			return v == null ? defaultValue : v;
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s", value ?? "");
		}

		public static bool HasKey(string key)
		{
			Load();
			return _values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Load();
			_values.Remove(key);
			Save();
		}

		public static void Save()
		{
			Load();
			if (string.IsNullOrEmpty(EngineHost.prefsFile))
			{
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<string, string>> kv in _values)
			{
				sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.Key).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(EngineHost.prefsFile));
			Directory.CreateDirectory(dir);
			File.WriteAllText(EngineHost.prefsFile, sb.ToString());
		}
		#endregion

		#region Private.
		/// <summary>key → (type i/f/s, value text).</summary>
		private static Dictionary<string, KeyValuePair<string, string>> _values = new Dictionary<string, KeyValuePair<string, string>>();
		private static bool _loaded;
		private static string _loadedFrom;

		internal static void Reset()
		{
			_loaded = false;
			Load();
		}

		/// <summary>Reads the file on first use, and again when the host points at another file.</summary>
		private static void Load()
		{
			if (_loaded && _loadedFrom == EngineHost.prefsFile)
			{
				return;
			}
			_loaded = true;
			_loadedFrom = EngineHost.prefsFile;
			_values.Clear();
			if (string.IsNullOrEmpty(_loadedFrom) || !File.Exists(_loadedFrom))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(_loadedFrom))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3)
				{
					_values[Unescape(parts[0])] = new KeyValuePair<string, string>(parts[1], Unescape(parts[2]));
				}
			}
		}

		private static string Get(string key, string type)
		{
			Load();
			KeyValuePair<string, string> v;
			return _values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		private static void Set(string key, string type, string value)
		{
			Load();
			_values[key] = new KeyValuePair<string, string>(type, value);
			Save();
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
		#endregion
	}

	/// <summary>Log lines to stdout.</summary>
	public static class Debug
	{
		/// <summary>
		/// Messages go to standard output, unlike Unity, which sends them to its console and log
		/// file.
		/// </summary>
		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + message);
		}
	}
}
