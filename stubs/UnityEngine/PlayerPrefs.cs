// Stand-in for the Unity engine: PlayerPrefs kept in a text file (Path), one "key=type:value" a line, written at every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> d = new Dictionary<string, object>();
		static string _path = "playerprefs.txt";
		static PlayerPrefs() { Load(); }

		// setting the path re-reads the prefs from there
		public static string Path { get { return _path; } set { _path = value; Load(); } }

		public static int GetInt(string key, int def = 0) { return d.TryGetValue(key, out object v) && v is int i ? i : def; }
		public static float GetFloat(string key, float def = 0) { return d.TryGetValue(key, out object v) && v is float f ? f : def; }
		public static string GetString(string key, string def = "") { return d.TryGetValue(key, out object v) && v is string s ? s : def; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return d.ContainsKey(key); }
		public static void DeleteKey(string key) { d.Remove(key); Save(); }
		public static void DeleteAll() { d.Clear(); Save(); }
		/// <summary>
		/// Unity writes prefs to disk only on Save or when the application quits; this stub saves
		/// after every set and delete.
		/// </summary>
		static void Set(string key, object value) { d[key] = value; Save(); }

		public static void Save()
		{
			File.WriteAllLines(_path, d.OrderBy(p => p.Key, System.StringComparer.Ordinal).Select(p =>
				Esc(p.Key) + "=" + (p.Value is int ? "i:" : p.Value is float ? "f:" : "s:") + Esc(System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}

		public static void Load()
		{
			d.Clear();
			if (!File.Exists(_path))
				return;
			foreach (string line in File.ReadAllLines(_path)) {
				int e = line.IndexOf('=');
				if (e < 0 || line.Length < e + 3)
					continue;
				string key = Unesc(line.Substring(0, e)), v = Unesc(line.Substring(e + 3));
				char t = line[e + 1];
				d[key] = t == 'i' ? int.Parse(v, CultureInfo.InvariantCulture) : t == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static string Esc(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }

		static string Unesc(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					c = s[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
	}
}
