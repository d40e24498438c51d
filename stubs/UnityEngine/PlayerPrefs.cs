// Stand-in of the Unity engine (no Unity on this machine): PlayerPrefs, kept in playerprefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		// Read lazily from the file; each line is "i|s <tab> key <tab> value", tabs/newlines/backslashes escaped.
		static Dictionary<string, object> Values
		{
			// The stored values follow whatever persistentDataPath is current. When that path
			// changes, the cache is dropped and the new folder's file is read, whereas Unity keeps
			// its prefs apart from that folder.
			get
			{
				string file = FilePath;
				if (values != null && loadedFrom == file)
					return values;
				values = new Dictionary<string, object>();
				loadedFrom = file;
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						string key = Unescape(parts[1]);
						if (parts[0] == "i")
							values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						else
							values[key] = Unescape(parts[2]);
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, value); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		// Every change is written through, so Save only repeats the write.
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string value = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)pair.Value);
				sb.Append(pair.Value is int ? "i\t" : "s\t").Append(Escape(pair.Key)).Append('\t').Append(value).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		internal static void Forget()
		{
			values = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
