// Stand-in for Unity's PlayerPrefs: typed values read from <persistentDataPath>/PlayerPrefs.txt on first use and
// written back by Save(). A line is "i|f|s <tab> key <tab> value", with \\, \t, \n and \r escaped.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string path
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, object> all
		{
			get {
				if (values == null) {
					values = new Dictionary<string, object>();
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							string[] f = line.Split('\t');
							if (f.Length != 3) {
								continue;
							}
							string key = unescape(f[1]), v = unescape(f[2]);
							if (f[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
								values[key] = i;
							} else if (f[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) {
								values[key] = x;
							} else if (f[0] == "s") {
								values[key] = v;
							}
						}
					}
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { all[key] = value; }
		public static void SetFloat(string key, float value) { all[key] = value; }
		public static void SetString(string key, string value) { all[key] = value ?? ""; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return all.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return all.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return all.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static void DeleteKey(string key) { all.Remove(key); }
		public static void DeleteAll() { all.Clear(); }

		/// <summary>
		/// Nothing in this class writes the file except Save; Unity also writes PlayerPrefs when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> e in all) {
				string kind = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				string v = e.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(e.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(escape(e.Key)).Append('\t').Append(escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sb.ToString());
		}

		static string escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else {
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		// Forgets the values read, so the next use reads the file of the current persistent data path.
		internal static void reset()
		{
			values = null;
		}
	}
}
