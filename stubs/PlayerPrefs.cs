// Part of the plain engine stand-in: stands in for PlayerPrefs, saved as "key=value" lines in the file Player.PrefsPath names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		/// <summary>
		/// The file is read at the first use.
		/// </summary>
		static Dictionary<string, string> Values()
		{
			// Preferences live in a text file here, read once on first use, unlike Unity on
			// Windows, which keeps them in the registry.
			if (values == null) {
				values = new Dictionary<string, string>();
				if (Player.PrefsPath != null && File.Exists(Player.PrefsPath)) {
					foreach (string line in File.ReadAllLines(Player.PrefsPath)) {
						int eq = line.IndexOf('=');
						if (eq > 0) {
							values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
					}
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s;
			int v;
			return Values().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s;
			float v;
			return Values().TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values()[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void DeleteAll()
		{
			Values().Clear();
		}

		public static void Save()
		{
			if (Player.PrefsPath != null) {
				File.WriteAllText(Player.PrefsPath, Text());
			}
		}

		internal static string Text()
		{
			List<string> keys = new List<string>(Values().Keys);
			keys.Sort(StringComparer.Ordinal);
			StringBuilder sb = new StringBuilder();
			foreach (string key in keys) {
				sb.Append(key).Append('=').Append(values[key]).Append('\n');
			}
			return sb.ToString();
		}
	}
}
