// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.txt in Application.dataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> _prefs;
		static string _path;
		static Dictionary<string, object> prefs {
			get {
				string path = Path.Combine(Application.dataPath, "PlayerPrefs.txt");
				if (_prefs != null && path == _path) return _prefs;
				_path = path;
				_prefs = new Dictionary<string, object>();
				if (File.Exists(path))
					foreach (var p in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
						_prefs[p[1]] = p[0] == "i" ? int.Parse(p[2]) : (object)p[2];
				return _prefs;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		static void Set(string key, object value) {
			prefs[key] = value;
			// Every set rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory until PlayerPrefs.Save or the application quits.
			File.WriteAllLines(_path, _prefs.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
		}
		internal static void Reset() { _prefs = null; }
	}
}
