// Stand-in for Unity 4 UnityEngine.PlayerPrefs: keys kept in memory, read once (lazily) from and
// written by Save() to <GAME_SAVE_DIR, default ./save>/PlayerPrefs.xml:
//   <PlayerPrefs> <int key="K" value="1"/> <float key="F" value="0.5"/> <string key="S" value="x"/> </PlayerPrefs>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Every accessor goes through Values(), which fills one dictionary from the file on first use;
	/// getters give the default for a missing key or one holding another type.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static string FilePath()
		{
			string lFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			if (string.IsNullOrEmpty(lFolder)) {
				lFolder = Path.Combine(Directory.GetCurrentDirectory(), "save");
			}
			return Path.Combine(lFolder, "PlayerPrefs.xml");
		}

		static Dictionary<string, object> Values()
		{
			if (sValues == null) {
				sValues = new Dictionary<string, object>();
				string lPath = FilePath();
				if (File.Exists(lPath)) {
					foreach (XElement lItem in XDocument.Load(lPath).Root.Elements()) {
						string lKey = (string)lItem.Attribute("key"), lValue = (string)lItem.Attribute("value");
						switch (lItem.Name.LocalName) {
						case "int": sValues[lKey] = int.Parse(lValue, CultureInfo.InvariantCulture); break;
						case "float": sValues[lKey] = float.Parse(lValue, CultureInfo.InvariantCulture); break;
						default: sValues[lKey] = lValue; break;
						}
					}
				}
			}
			return sValues;
		}

		static T Get<T>(string iKey, T iDefault)
		{
			object lValue;
			return Values().TryGetValue(iKey, out lValue) && lValue is T ? (T)lValue : iDefault;
		}

		public static void SetInt(string iKey, int iValue) { Values()[iKey] = iValue; }
		public static void SetFloat(string iKey, float iValue) { Values()[iKey] = iValue; }
		public static void SetString(string iKey, string iValue) { Values()[iKey] = iValue; }
		public static int GetInt(string iKey, int iDefault) { return Get(iKey, iDefault); }
		public static float GetFloat(string iKey, float iDefault) { return Get(iKey, iDefault); }
		public static string GetString(string iKey, string iDefault) { return Get(iKey, iDefault); }
		public static void DeleteAll() { Values().Clear(); }

		/// <summary>
		/// Only this call writes the file, unlike Unity, which also saves on quit.
		/// </summary>
		public static void Save()
		{
			XElement lRoot = new XElement("PlayerPrefs");
			foreach (KeyValuePair<string, object> lPair in Values()) {
				string lType = lPair.Value is int ? "int" : (lPair.Value is float ? "float" : "string");
				lRoot.Add(new XElement(lType, new XAttribute("key", lPair.Key), new XAttribute("value", Convert.ToString(lPair.Value, CultureInfo.InvariantCulture))));
			}
			string lPath = FilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(lPath));
			new XDocument(lRoot).Save(lPath);
		}

		// the next access reads the file again
		internal static void HostReset() { sValues = null; }
	}
}
