// The host: plays the engine player's part. It sets the screen, platform and PlayerPrefs file,
// loads the first scene through the scene table, then runs frames and feeds input from a script
// read on standard input, printing what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program {
	static TextWriter Out = Console.Out;

	public static int Main(string[] args) {
		string scene = Scenes.First, prefs = null;
		for (int i = 0; i < args.Length; i++) {
			string a = args[i], v = i + 1 < args.Length ? args[i + 1] : null;
			if (a == "--screen") { string[] wh = v.Split('x'); Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]); i++; }
			else if (a == "--platform") { Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), v, true); i++; }
			else if (a == "--scene") { scene = v; i++; }
			else if (a == "--prefs") { prefs = v; i++; }
			else if (a == "--rooms") { Scenes.RoomsFolder = v; i++; }
			else if (a == "--log") { UnityEngine.Debug.LogWriter = Console.Error; }
			else { Console.Error.WriteLine("unknown option " + a); return 2; }
		}
		string refused = Refused(scene);
		if (refused != null) { Console.Error.WriteLine(refused); return 2; }
		Start(prefs, scene);
		string line;
		while ((line = Console.In.ReadLine()) != null && !Application.QuitCalled) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (!Run(line)) Console.Error.WriteLine("? " + line);
		}
		Engine.Quit();
		return 0;
	}

	static bool BeforeBoot(string scene) { return scene == Scenes.First || scene == "SceneLanguage" || scene == "SceneMenuDemo"; }

	/// <summary>Why a run may not start at the scene, or null. On Android the boot scene checks the licence:
	/// no run starts past it there. The demo's purchase check keeps the rooms past the demo's last and the
	/// scenes that only the full version reaches.</summary>
	public static string Refused(string scene) {
		if (Application.platform == RuntimePlatform.Android && !BeforeBoot(scene))
			return "on Android the game starts before its licence check: at Preloader, SceneLanguage or SceneMenuDemo";
		if (ConfigParams.DEMOVERSION && (RoomBuilder.IsRoom(scene) ? !RoomBuilder.InDemo(scene) : FullVersionOnly.IsMatch(scene)))
			return "the demo does not offer " + scene + ": only the full version, once bought, reaches it";
		return null;
	}

	static readonly Regex FullVersionOnly = new Regex(
		"^(SceneExtras|SceneAchievements|SceneWinLevel|SceneBuddyBoxWin|SceneTempleWin)|^(LeaderboardList|BuddyChallengeWin)$");

	/// <summary>Prepares the engine as the player does and loads the first scene. A start past the boot first
	/// does what the boot scene and the menus would have done: language, settings, saved game, string table
	/// and the room being played, and once the scene is there, the boot's lasting social sign-in.</summary>
	public static void Start(string prefsFile, string scene) {
		PlayerPrefs.UseFile(prefsFile);
		Engine.SceneLoader = name => { Scenes.Build(name); Out.WriteLine("scene: " + name); };
		if (Engine.Levels.Count == 0) Engine.Levels.AddRange(Scenes.Names);
		bool pastBoot = !BeforeBoot(scene);
		if (pastBoot) {
			ConfigParams.GetLanguage();
			GamePrefs.LoadPrefs();
			GameState.LoadSavedGame();
			Strings.LoadFromResources("Strings/strings-" + ConfigParams.language);
			if (RoomBuilder.IsRoom(scene)) RoomBuilder.StartAt(scene);
		}
		Engine.LoadNow(scene);
		if (pastBoot && GameObject.FindWithTag("SolnoLioManager") == null) Scenes.SignIn();
	}

	public static void Frames(int n) { for (int i = 0; i < n && !Application.QuitCalled; i++) Engine.Frame(); }

	/// <summary>Presses the mouse at a GUI point (origin top-left) in one frame and releases it in the next.</summary>
	public static void Click(float x, float y) {
		Input.SetMousePosition(x, Screen.height - y);
		Input.SetMouseButton(0, true); Frames(1);
		Input.SetMouseButton(0, false); Frames(1);
	}

	/// <summary>Drags from one GUI point to another over the given frames.</summary>
	public static void Drag(float x1, float y1, float x2, float y2, int frames) {
		Input.SetMousePosition(x1, Screen.height - y1);
		Input.SetMouseButton(0, true); Frames(1);
		for (int i = 1; i <= frames; i++) {
			float t = (float)i / frames;
			Input.SetMousePosition(x1 + (x2 - x1) * t, Screen.height - (y1 + (y2 - y1) * t));
			Frames(1);
		}
		Input.SetMouseButton(0, false); Frames(1);
	}

	/// <summary>Two touches centred on a GUI point, moving from one distance apart to another over the given frames.</summary>
	public static void Pinch(float x, float y, float from, float to, int frames) {
		for (int i = 0; i <= frames; i++) {
			float d = (from + (to - from) * i / frames) / 2;
			Input.SetTouches(new[] { new Touch { fingerId = 0, position = new Vector2(x - d, Screen.height - y) },
				new Touch { fingerId = 1, position = new Vector2(x + d, Screen.height - y) } });
			Frames(1);
		}
		Input.SetTouches(null); Frames(1);
	}

	public static void Key(KeyCode k) { Input.SetKey(k, true); Frames(1); Input.SetKey(k, false); Frames(1); }

	/// <summary>The item drawn in the last frame with that text, or that style name where it has no text; buttons first.</summary>
	public static GUIRecord Find(string what) {
		GUIRecord found = null;
		foreach (GUIRecord r in GUI.Drawn) {
			bool match = r.text == what || (string.IsNullOrEmpty(r.text) && (r.style == what || r.texture == what));
			if (match && (found == null || (r.kind == "Button" && found.kind != "Button"))) found = r;
		}
		return found;
	}

	/// <summary>Clicks the middle of the part of the item that lies on the screen.</summary>
	public static bool Tap(string what) {
		GUIRecord r = Find(what);
		if (r == null) return false;
		float x1 = Math.Max(r.rect.x, 0), y1 = Math.Max(r.rect.y, 0);
		float x2 = Math.Min(r.rect.x + r.rect.width, Screen.width), y2 = Math.Min(r.rect.y + r.rect.height, Screen.height);
		Click((x1 + x2) / 2, (y1 + y2) / 2);
		return true;
	}

	/// <summary>Clicks the screen point where the main camera shows a world point.</summary>
	public static void ClickWorld(Vector3 p) {
		Vector3 s = Camera.main.WorldToScreenPoint(p);
		Click(s.x, Screen.height - s.y);
	}

	static TileMap Map() {
		GameObject go = GameObject.Find("PathMap");
		return go != null ? go.GetComponent<TileMap>() : null;
	}

	/// <summary>In a room, taps the top of the cell at (row, column).</summary>
	public static bool TapCell(int row, int col) {
		TileMap map = Map();
		if (map == null) return false;
		ClickWorld(map.GetWorldPosAtRowCol(row, col));
		return true;
	}

	/// <summary>In a room, taps the top of the named object (a crate, a switch, ...).</summary>
	public static bool TapObject(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null || Camera.main == null) return false;
		Vector3 p = go.transform.position;
		if (go.collider != null) p = new Vector3(go.collider.bounds.center.x, go.collider.bounds.max.y, go.collider.bounds.center.z);
		ClickWorld(p);
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static bool Run(string line) {
		string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(p[0].Length).Trim();
		switch (p[0]) {
		case "frames": Frames(p.Length > 1 ? int.Parse(p[1]) : 1); return true;
		case "click": Click(F(p[1]), F(p[2])); return true;
		case "tap": return Tap(rest);
		case "drag": Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]), p.Length > 5 ? int.Parse(p[5]) : 10); return true;
		case "pinch": Pinch(F(p[1]), F(p[2]), F(p[3]), F(p[4]), p.Length > 5 ? int.Parse(p[5]) : 10); return true;
		case "tapcell": return TapCell(int.Parse(p[1]), int.Parse(p[2]));
		case "tapobject": return TapObject(rest);
		case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); return true;
		case "print": Print(); return true;
		}
		return false;
	}

	public static void Print() {
		foreach (GUIRecord r in GUI.Drawn) Out.WriteLine("  " + r);
		TileMap map = Map();
		if (map != null) {
			int r, c;
			map.GetRowColAtWorldPos(GameObject.FindWithTag("Player").transform.position, out r, out c);
			Out.WriteLine("  player " + r + "," + c);
			foreach (Crate crate in UnityEngine.Object.FindObjectsOfType(typeof(Crate))) {
				map.GetRowColAtWorldPos(crate.transform.position, out r, out c);
				Out.WriteLine("  " + crate.name + " " + r + "," + c);
			}
		}
		// In the scenes of their own of the components that act by themselves or on input: the object each
		// moves (a torch: its light's intensity; the panel slider: its anchor).
		foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour))) {
			if (m is CameraAutoRotate || m is MarkerRotator || m is Billboard) Out.WriteLine("  " + m.name + " position " + m.transform.position + " rotation " + m.transform.eulerAngles);
			else if (m is Torch) Out.WriteLine("  " + m.name + " intensity " + m.light.intensity.ToString("F2"));
			else if (m is PanelSlider) Out.WriteLine("  " + m.name + " anchor " + new Vector2(((PanelSlider)m).anchorX, ((PanelSlider)m).anchorY));
		}
		foreach (string s in AudioSource.Started) Out.WriteLine("  sound " + s);
		foreach (string s in Application.OpenedURLs) Out.WriteLine("  url " + s);
		foreach (string s in Application.ExternalCalls) Out.WriteLine("  call " + s);
		AudioSource.Started.Clear(); Application.OpenedURLs.Clear(); Application.ExternalCalls.Clear();
	}
}
