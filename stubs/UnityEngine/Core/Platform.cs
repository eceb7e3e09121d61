// Engine stand-in: UnityEngine.Time, Input/KeyCode, PlayerPrefs (kept in a file under
// Application.persistentDataPath), Application, SystemInfo, SystemLanguage, RuntimePlatform and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Engine.FInFixed ? Engine.FFixedDeltaTime : Engine.FDeltaTime;
		public static float fixedDeltaTime { get { return Engine.FFixedDeltaTime; } }
		public static float time => (float)(Engine.FInFixed ? Engine.FFixedTime : Engine.FTime);
		public static float unscaledTime => (float)Engine.FUnscaledTime;
		public static float timeScale { get { return Engine.FTimeScale; } set { Engine.FTimeScale = value; } }
	}

	public enum KeyCode
	{
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key)
			=> Engine.FKeys.TryGetValue(key, out var k) && Engine.FFrameCount >= k.first && Engine.FFrameCount <= k.last;

		public static bool GetKeyDown(KeyCode key)
			=> Engine.FKeys.TryGetValue(key, out var k) && Engine.FFrameCount == k.first;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> FValues;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Forget() => FValues = null;

		// One entry a line: kind (i, f, s), key and value separated by tabs, with \t \n \\ escaped.
		static Dictionary<string, object> Values
		{
			get
			{
				if (FValues != null) return FValues;
				FValues = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return FValues;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), v = Unescape(p[2]);
					if (p[0] == "i") FValues[key] = int.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
					else if (p[0] == "f") FValues[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
					else FValues[key] = v;
				}
				return FValues;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			var b = new StringBuilder();
			foreach (var kv in Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
				b.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, b.ToString());
		}

		/// <summary>
		/// Every set rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42,
	}

	public static class Application
	{
		/// <summary>
		/// This stub always reports a Linux player outside the editor, whatever machine runs it,
		/// whereas Unity reports the real platform.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static string bundleIdentifier => "com.mivotec.rollerball";

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				// Any LANG starting with zh gives Traditional Chinese and all else gives English,
				// while Unity reads the system language and can tell Simplified from Traditional.
				return lang.StartsWith("zh") ? SystemLanguage.ChineseTraditional : SystemLanguage.English;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", bundleIdentifier);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string dir = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string streamingAssetsPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("STREAMING_ASSETS");
				return string.IsNullOrEmpty(dir) ? Path.Combine(persistentDataPath, "StreamingAssets") : dir;
			}
		}

		/// <summary>
		/// Only prints the address, where Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print("open url " + url);
		public static void Quit() => Engine.QuitRequested = true;

		public static void LoadLevel(string name) => Engine.RequestScene(name);
		public static void LoadLevel(int index) => Engine.RequestScene(index);
		public static string loadedLevelName => Engine.SceneName(Engine.FActiveScene);
		public static int loadedLevel => Engine.FActiveScene;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("DEVICE_ID");
				if (!string.IsNullOrEmpty(id)) return id;
				byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		/// <summary>
		/// The body is empty, so nothing is drawn, where Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
