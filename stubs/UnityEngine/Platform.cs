// Stand-in for UnityEngine Time, Application, Screen, Input, Debug, PlayerPrefs, JsonUtility, AndroidJavaObject (Unity engine).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Unscaled, s_Realtime, s_FixedTime;
		static float s_Delta, s_UnscaledDelta;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float deltaTime { get { return Engine.s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }

		/// <summary>
		/// The step is not capped here; Unity limits a frame's deltaTime to Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float dt)
		{
			++frameCount;
			s_UnscaledDelta = dt;
			s_Delta = dt * timeScale;
			s_Time += s_Delta;
			s_Unscaled += dt;
			s_Realtime += dt;
		}
		internal static void Reset()
		{
			s_Time = s_Unscaled = s_Realtime = s_FixedTime = 0;
			s_Delta = s_UnscaledDelta = 0;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}

	public enum RuntimePlatform { Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, French = 14, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		static string s_DataPath;
		// The game runs its Android branch (back key, Google/One Store billing through the stand-ins).
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Fixed here; Unity reports the version set for the project.
		/// </summary>
		public static string version { get { return "1.0.0"; } }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Set by the GAME_SERVER_URL environment variable being non-empty, not by the device's
		/// network as in Unity.
		/// </summary>
		public static NetworkReachability internetReachability
		{
			get { return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}
		/// <summary>
		/// The folder named by GAME_DATA_DIR, or "PlayerData" under the working directory, made on
		/// first read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "PlayerData");
				if (dir != s_DataPath) { Directory.CreateDirectory(dir); s_DataPath = dir; }
				return dir;
			}
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				switch (c.TwoLetterISOLanguageName)
				{
				case "ko": return SystemLanguage.Korean;
				case "ja": return SystemLanguage.Japanese;
				case "es": return SystemLanguage.Spanish;
				case "fr": return SystemLanguage.French;
				case "en": return SystemLanguage.English;
				case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				}
				return SystemLanguage.Unknown;
			}
		}
		public static void Quit() { Engine.QuitRequested = true; }
		// The address opens in another app: the game is paused meanwhile and comes back.
		public static void OpenURL(string url)
		{
			Engine.OpenedURLs.Add(url);
			Engine.s_NextFrame.Add(delegate { Engine.Pause(true); Engine.Pause(false); });
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Engine.s_Keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogError(object message)
		{
			Engine.Errors.Add(message == null ? "Null" : message.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception exception) { Engine.LogException(exception); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string[]> s_Prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string[]> Prefs
		{
			get
			{
				if (s_Prefs == null)
					s_Prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
				return s_Prefs;
			}
		}
		static string Get(string key, string kind)
		{
			string[] v;
			return Prefs.TryGetValue(key, out v) && v[0] == kind ? v[1] : null;
		}

		public static void SetInt(string key, int value) { Prefs[key] = new string[] { "int", value.ToString(CultureInfo.InvariantCulture) }; }
		public static void SetString(string key, string value) { Prefs[key] = new string[] { "string", value ?? "" }; }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void Save()
		{
			if (s_Prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Prefs));
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Public properties are read here too and private SerializeField fields are not; Unity's
		/// JsonUtility does the reverse.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_Options); }
	}

	// No device here: every call answers its default unless a stand-in registers a handler for that Java class.
	public class AndroidJavaObject : IDisposable
	{
		// (java class name) -> handler(object, member, args): "<init>" for the constructor, the method or static field name otherwise
		public static Dictionary<string, Func<AndroidJavaObject, string, object[], object>> Handlers = new Dictionary<string, Func<AndroidJavaObject, string, object[], object>>();
		internal readonly string ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			ClassName = className;
			Send("<init>", args);
		}

		object Send(string member, object[] args)
		{
			Func<AndroidJavaObject, string, object[], object> h;
			return Handlers.TryGetValue(ClassName, out h) ? h(this, member, args) : null;
		}
		static T As<T>(object o) { return o is T ? (T)o : default(T); }

		public void Call(string methodName, params object[] args) { Send(methodName, args); }
		public T GetStatic<T>(string fieldName) { return As<T>(Send(fieldName, new object[0])); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
