// Stand-in for the engine's Resources (data files beside the program, prefabs the start registered, blank
// placeholders for missing art), TextAsset, and PlayerPrefs (one file in the folder PLAYERPREFS_DIR names).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		static readonly string[] aExtensions = { ".bytes", ".txt", ".json", ".xml", ".csv" };

		public static Object Load(string path_) { return Load(path_, typeof(Object)); }
		public static T Load<T>(string path_) where T : Object { return (T)Load(path_, typeof(T)); }

		/// Resources/PATH.bytes (or .txt...) under the program's folder as a TextAsset; else a registered
		/// prefab; else a blank asset of the asked engine type, or a blank prefab (missing art); else null.
		public static Object Load(string path_, Type type_)
		{
			if (type_.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string e in aExtensions)
				{
					string f = Path.Combine(AppContext.BaseDirectory, "Resources", path_ + e);
					if (File.Exists(f)) { TextAsset t = new TextAsset(); t.sName = Path.GetFileName(path_); t.bytes = File.ReadAllBytes(f); return t; }
				}
			}
			GameObject g;
			if (EngineHost.mPrefabs.TryGetValue(path_, out g))
			{
				if (type_.IsAssignableFrom(typeof(GameObject))) { return g; }
				if (typeof(Component).IsAssignableFrom(type_)) { return g.GetComponent(type_); }
			}
			if (type_ == typeof(GameObject))
			{
				// A prefab the start does not hold (missing art): a blank one, the same one at each load.
				g = new GameObject(Path.GetFileName(path_));
				EngineHost.registerPrefab(path_, g);
				return g;
			}
			if (type_ == typeof(Object) || typeof(Component).IsAssignableFrom(type_) || type_ == typeof(TextAsset)
				|| type_.IsAbstract || type_.Namespace != "UnityEngine") { return null; }
			Object a = (Object)EngineHost.blank(type_);
			a.sName = Path.GetFileName(path_);
			return a;
		}

		/// <summary>
		/// Nothing is unloaded here: the returned operation is already done with progress 1,
		/// whereas the engine's call frees unused assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.isDone = true; op.progress = 1f; return op; }
	}

	/// Read on first use from PLAYERPREFS_DIR/playerprefs.txt (default ./prefs); written on every change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> mValues;

		internal static string dir()
		{
			string d = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
			return string.IsNullOrEmpty(d) ? Path.Combine(Directory.GetCurrentDirectory(), "prefs") : d;
		}
		static string file() { return Path.Combine(dir(), "playerprefs.txt"); }
		static string esc(string s_) { return s_.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string unesc(string s_)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s_.Length; i++)
			{
				char c = s_[i];
				if (c == '\\' && i + 1 < s_.Length) { c = s_[++i]; c = c == 't' ? '\t' : (c == 'n' ? '\n' : (c == 'r' ? '\r' : c)); }
				b.Append(c);
			}
			return b.ToString();
		}
		static Dictionary<string, string> values()
		{
			if (mValues != null) { return mValues; }
			mValues = new Dictionary<string, string>();
			if (File.Exists(file()))
			{
				foreach (string l in File.ReadAllLines(file()))
				{
					int i = l.IndexOf('\t');
					if (i > 0) { mValues[unesc(l.Substring(0, i))] = unesc(l.Substring(i + 1)); }
				}
			}
			return mValues;
		}
		static void set(string key_, string value_) { values()[key_] = value_; Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(dir());
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> p in values()) { b.Append(esc(p.Key)).Append('\t').Append(esc(p.Value)).Append('\n'); }
			File.WriteAllText(file(), b.ToString());
		}
		public static bool HasKey(string key_) { return values().ContainsKey(key_); }
		public static void DeleteKey(string key_) { if (values().Remove(key_)) { Save(); } }
		public static void DeleteAll() { values().Clear(); Save(); }
		public static void SetString(string key_, string value_) { set(key_, value_); }
		public static void SetInt(string key_, int value_) { set(key_, value_.ToString()); }
		public static void SetFloat(string key_, float value_) { set(key_, value_.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key_, string default_ = "") { string s; return values().TryGetValue(key_, out s) ? s : default_; }
		/// <summary>
		/// Values are kept untyped as text, so a key written by SetString or SetFloat reads back
		/// through GetInt whenever its text parses as an integer. The engine keeps each key's type
		/// and gives the default on a mismatch.
		/// </summary>
		public static int GetInt(string key_, int default_ = 0) { string s; int n; return values().TryGetValue(key_, out s) && int.TryParse(s, out n) ? n : default_; }
		public static float GetFloat(string key_, float default_ = 0f)
		{
			string s; float f;
			return values().TryGetValue(key_, out s) && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : default_;
		}
	}
}
