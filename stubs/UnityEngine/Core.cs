// Stand-in for the Unity 3.x engine's Time, Screen, Application, Debug, PlayerPrefs and the
// iPhone settings. Time advances a fixed step per frame; the screen size and platform are set by
// the host; URLs, external calls and Quit are recorded for it; PlayerPrefs are kept in memory and
// written to a file when the host names one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Holds the engine-wide state that scripts read through static members: a clock the engine
	/// advances by one fixed step per frame, a screen size, platform and loaded level set by the
	/// host, lists recording opened URLs, external calls and Quit, and PlayerPrefs values kept in a
	/// dictionary. Time.time counts whole steps regardless of timeScale, and realtimeSinceStartup
	/// equals it, while in Unity the first is scaled by timeScale and the second is wall-clock
	/// time.
	/// </summary>
	public static class Time {
		public const float Step = 0.02f;
		static float _time;
		static int _frames;
		public static float timeScale = 1f;
		public static float deltaTime { get { return Step * timeScale; } }
		public static float fixedDeltaTime { get { return Step; } }
		public static float time { get { return _time; } }
		public static float timeSinceLevelLoad { get { return _time; } }
		public static float realtimeSinceStartup { get { return _time; } }
		public static int frameCount { get { return _frames; } }
		internal static void Advance() { _time += Step; _frames++; }
		internal static void ResetState() { _time = 0; _frames = 0; timeScale = 1f; }
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool sleepTimeout;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application {
		static string _loadedLevelName = "";
		static int _loadedLevel = -1;
		/// <summary>Set by the host; a desktop player unless it says otherwise.</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string srcValue = "";
		/// <summary>URLs opened, external calls made and whether Quit was called, for the host.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> ExternalCalls = new List<string>();
		public static bool QuitCalled;

		/// <summary>
		/// Always true in this stub, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static string loadedLevelName { get { return _loadedLevelName; } }
		public static int loadedLevel { get { return _loadedLevel; } }
		public static int levelCount { get { return Engine.Levels.Count; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.Levels[index]); }
		/// <summary>
		/// Streaming is not modelled: every level reports fully loaded, where Unity reports partial
		/// progress while a web player is still downloading it.
		/// </summary>
		public static float GetStreamProgressForLevel(string name) { return 1f; }
		public static float GetStreamProgressForLevel(int index) { return 1f; }
		public static bool CanStreamedLevelBeLoaded(string name) { return true; }
		public static void OpenURL(string url) { OpenedURLs.Add(url); }
		public static void ExternalCall(string functionName, params object[] args) {
			ExternalCalls.Add(functionName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
		public static void Quit() { QuitCalled = true; }
		internal static void SetLoaded(string name, int index) { _loadedLevelName = name; _loadedLevel = index; }
		internal static void ResetState() {
			_loadedLevelName = ""; _loadedLevel = -1; platform = RuntimePlatform.WindowsPlayer; srcValue = "";
			OpenedURLs.Clear(); ExternalCalls.Clear(); QuitCalled = false;
		}
	}

	public static class Debug {
		/// <summary>Where Log writes; null keeps it quiet. Errors always go to standard error.</summary>
		public static TextWriter LogWriter;
		public static void Log(object message) { if (LogWriter != null) LogWriter.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings go to the same writer as Log and are silent when it is null, unlike Unity,
		/// which marks them as warnings in its console.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}
		public static void Break() {}
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawIcon(Vector3 center, string name) {}
		public static void DrawLine(Vector3 from, Vector3 to) {}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		static string _file;

		/// <summary>Names the file the values are read from now and written to on every change; null keeps them in memory only.</summary>
		public static void UseFile(string path) {
			_file = path;
			_values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") _values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") _values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else _values[key] = v;
			}
		}

		internal static void ResetState() { _file = null; _values.Clear(); }

		static void Save() {
			if (_file == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in _values) {
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(_file, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				} else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set(string key, object v) { _values[key] = v; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return _values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return _values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return _values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static void DeleteKey(string key) { _values.Remove(key); Save(); }
		public static void DeleteAll() { _values.Clear(); Save(); }
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

	public static class iPhoneSettings {
		public static iPhoneNetworkReachability internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		public static string uniqueIdentifier = "0000000000000000000000000000000000000000";
		public static bool screenCanDarken = true;
	}
}
