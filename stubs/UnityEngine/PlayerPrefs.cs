// Plain stand-in for the Unity engine: PlayerPrefs kept in the text file Host.PrefsPath (one "type key value" line each).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Prefs live in a dictionary that Save writes as tab-separated lines to the host's file and
	/// Reload reads back, unlike Unity, which keeps them in the platform's own store; values set
	/// since the last Save are lost on Reload.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		internal static void Reload()
		{
			prefs = new Dictionary<string, object>();
			if (Host.PrefsPath == null || !File.Exists(Host.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsPath))
			{
				string[] p = line.Split('\t');
				string v = Unescape(p[2]);
				prefs[Unescape(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		public static void Save()
		{
			if (Host.PrefsPath == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(Host.PrefsPath, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	}
}
