// The room builder: builds a room ("LevelW-R" scene) from a text file of that name, one line a grid
// row (x) and one character a cell (z); README.md gives the characters. Besides the cells it builds
// what every room holds: the managers the code finds by tag or name, the camera, the curtain, the
// HUD, the objectives, the share prompt, the sound table and the player. The real rooms are scenes
// not in the repo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public static class RoomBuilder {
	/// <summary>Cell size (x and z) and the height of one step, a crate's height.</summary>
	public const float CellSize = 50f, Step = 40f;
	static readonly Regex _roomName = new Regex(@"^Level(\d+)-(\d+)$");

	public static bool IsRoom(string name) { return _roomName.IsMatch(name); }

	/// <summary>Every room scene the code loads, in play order.</summary>
	public static IEnumerable<string> Names {
		get {
			foreach (string[] area in new[] { Levels.w1Levels, Levels.w2Levels, Levels.w3Levels, Levels.w4Levels, BuddyBoxLevels.bbLevels, MayaLevels.mayaLevels })
				foreach (string n in area) yield return n;
		}
	}

	/// <summary>The demo offers the first area's rooms up to its last.</summary>
	public static bool InDemo(string name) {
		Match m = _roomName.Match(name);
		return m.Groups[1].Value == "1" && int.Parse(m.Groups[2].Value) - 1 <= ConfigParams.DEMOVERSION_LAST_LVL;
	}

	/// <summary>Starting the run at a room sets, as the level select would have done, the room being played.</summary>
	public static void StartAt(string name) {
		Match m = _roomName.Match(name);
		int w = int.Parse(m.Groups[1].Value), r = int.Parse(m.Groups[2].Value) - 1;
		NowPlaying.worldNum = w == 5 ? 1 : w == 6 ? 2 : 0;
		NowPlaying.levelNum = w <= 4 ? w - 1 : 0;
		NowPlaying.roomNum = r;
	}

	/// <summary>Builds the room from folder/name.txt; the folder is also read as a Resources folder, so a
	/// room's dialogue script (Strings/name-lang.xml) lies beside it.</summary>
	public static void Build(string name, string folder) {
		string file = Path.Combine(folder, name + ".txt");
		if (!File.Exists(file)) { Console.Error.WriteLine("error: no room file " + file); return; }
		if (!Resources.Folders.Contains(folder)) Resources.Folders.Add(folder);
		Build(name, File.ReadAllLines(file));
	}

	static GameObject Obj(string name, Transform parent, Vector3 pos) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = pos;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider bc = go.AddComponent<BoxCollider>();
		bc.center = center; bc.size = size; bc.isTrigger = trigger;
		return bc;
	}

	/// <summary>A crate: on layer 22, with its selection mark above it and a Rigidbody, so that plates
	/// and switches feel it.</summary>
	static GameObject Crate(string name, Transform root, Vector3 pos, CrateType type) {
		GameObject go = Obj(name, root, pos);
		go.layer = Layers.PropsNum;
		Box(go, new Vector3(0, Step / 2, 0), new Vector3(Step, Step, Step), false);
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<MeshRenderer>();
		Scenes.Add<Crate>(go).crateType = type;
		if (type == CrateType.CRUNCH_BOX) go.AddComponent<CrunchAction>();
		Obj("crateCeilSel", go.transform, pos + Vector3.up * (Step + 1)).AddComponent<MeshRenderer>();
		return go;
	}

	public static void Build(string name, string[] lines) {
		List<string> grid = new List<string>();
		foreach (string l in lines) if (l.Trim().Length > 0) grid.Add(l.TrimEnd());
		int rows = grid.Count, cols = 0;
		foreach (string l in grid) cols = Math.Max(cols, l.Length);

		GameObject root = new GameObject("RoomRoot") { tag = "RoomRoot" };
		Scenes.Art(root.AddComponent<MaterialSetter>(), "materialsSource", 3, "texturesToApply", 3);
		GameObject pathMap = new GameObject("PathMap");
		TileMap map = pathMap.AddComponent<TileMap>();
		map.rows = rows; map.cols = cols; map.cellWidth = map.cellHeight = CellSize;
		Obj("PointA", pathMap.transform, Vector3.zero);

		List<GameObject> crates = new List<GameObject>(), plates = new List<GameObject>(), bars = new List<GameObject>();
		List<Vector3> switches = new List<Vector3>();
		Dictionary<char, Vector3> marks = new Dictionary<char, Vector3>();
		GameObject hidden = null;
		int crunchBoxes = 0;
		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < grid[r].Length; c++) {
				char ch = grid[r][c];
				if (ch == ' ' || ch == '#') continue;
				float top = (ch == '^' || ch == 'C' || ch == 'X') ? Step : 0f;
				Vector3 pos = new Vector3((r + 0.5f) * CellSize, top, (c + 0.5f) * CellSize);
				string at = r + "-" + c;
				// A floor tile: its top at the cell's height, its block down to below the ground.
				GameObject tile = Obj("Tile", Obj("Floor " + at, root.transform, pos).transform, pos);
				tile.layer = Layers.FloorNum;
				Box(tile, new Vector3(0, -(top + 10) / 2, 0), new Vector3(CellSize, top + 10, CellSize), false);
				tile.AddComponent<MeshRenderer>();
				tile.AddComponent<Tile>();
				tile.AddComponent<TileFloor>();
				switch (char.ToLower(ch)) {
				case 'c': crates.Add(Crate("Crate" + (crates.Count + 1), root.transform, pos, CrateType.NORMAL)); break;
				case 'h': crates.Add(hidden = Crate("Crate" + (crates.Count + 1), root.transform, pos, CrateType.NORMAL)); hidden.SetActiveRecursively(false); break;
				case 'x': Crate("CrunchBox" + ++crunchBoxes, root.transform, pos, CrateType.CRUNCH_BOX); break;
				case 'o':
					GameObject plate = Obj("plate", Obj("Plate" + (plates.Count + 1), root.transform, pos).transform, pos);
					plate.layer = Layers.PlatesNum;
					Box(plate, new Vector3(0, 1, 0), new Vector3(Step, 2, Step), true);
					plate.AddComponent<MeshRenderer>();
					plate.AddComponent<CrateGoalTrigger>();
					plates.Add(plate);
					break;
				case 's': switches.Add(pos); break;
				case '|':
					GameObject bar = Obj("Bar" + (bars.Count + 1), root.transform, pos);
					bar.layer = Layers.ObstacleNum;
					Box(bar, new Vector3(0, 25, 0), new Vector3(CellSize, 50, 10), false);
					bar.AddComponent<MeshRenderer>();
					bars.Add(bar);
					break;
				case ']': case '[':
					string door = ch == ']' ? "EntranceDoor" : "ExitDoor";
					GameObject sheet = Obj(door, Obj(door + "Frame", root.transform, pos).transform, pos);
					sheet.tag = door;
					sheet.layer = Layers.DoorsNum;
					sheet.AddComponent<MeshRenderer>();
					sheet.AddComponent<Door>();
					break;
				default: marks[ch] = pos; break;
				}
			}
		}

		if (switches.Count > 0) {
			DoorSwitchHub hub = new GameObject("DoorSwitchHub").AddComponent<DoorSwitchHub>();
			hub.doorToOpen = bars.ToArray();
			hub.doorOpenDir = Array.ConvertAll(hub.doorToOpen, b => Vector3.down);
			hub.doorOpenDelay = new float[bars.Count];
			hub.closeDelayTime = new float[bars.Count];
			hub.maxOpenDistance = 60; hub.openSpeedUp = hub.openSpeedDown = 60;
			hub.activationSwitchsCount = switches.Count;
			for (int i = 0; i < switches.Count; i++) {
				GameObject sw = Obj("Switch" + (i + 1), root.transform, switches[i]);
				Box(sw, Vector3.zero, new Vector3(Step, 10, Step), true);
				sw.AddComponent<MeshRenderer>();
				DoorSwitchActivator a = Scenes.Add<DoorSwitchActivator>(sw);
				a.switchHub = hub; a.order = i;
			}
		}

		Vector3 start = marks.ContainsKey('>') ? marks['>'] : marks.ContainsKey('e') ? marks['e'] : Vector3.zero;
		BuildCommon(name, start, marks, crates, plates, hidden);
	}

	static void BuildCommon(string name, Vector3 start, Dictionary<char, Vector3> marks, List<GameObject> crates, List<GameObject> plates, GameObject hidden) {
		// The player: on the Ignore Raycast layer, so that no ray meant for the room stops on it, with a
		// Rigidbody so that switches feel it; its iso and top view sprites and its shadow.
		GameObject player = Obj("Player", null, start);
		player.tag = "Player";
		player.layer = 2;
		Box(player, new Vector3(0, 20, 0), new Vector3(20, 40, 20), false);
		player.AddComponent<Rigidbody>().isKinematic = true;
		player.AddComponent<PlayerMover>();
		foreach (string s in new[] { "dude-hd", "dude-hd-top" }) {
			GameObject spr = Obj(s, player.transform, start + Vector3.up * 30);
			spr.AddComponent<MeshFilter>();
			spr.AddComponent<MeshRenderer>();
			spr.AddComponent<ModuleSprite>().spriteName = "dude-hd";
		}
		Obj("shadow", player.transform, start).AddComponent<MeshRenderer>();
		// The sprite manager: the top view's material, and the loader that gives the "dude-hd" sprite the
		// sprite and material of the screen's size.
		MaterialDictionary sprites = new GameObject("AuroraSpriteManager").AddComponent<MaterialDictionary>();
		sprites.spriteMat = new[] { Material.Placeholder("dude-hd") };
		sprites.spriteMat[0].mainTexture = Texture.Placeholder("dude-hd");
		sprites.gameObject.AddComponent<SpriteTextureLoader>();

		GameObject cam = Obj("Main Camera", null, Vector3.zero);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(30, 45, 0);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2f;
		cam.AddComponent<CameraLimits>();
		cam.AddComponent<CameraPinch>();
		cam.AddComponent<CameraFade>();
		cam.AddComponent<AudioListener>();

		GameObject entrance = new GameObject("PlayerEntrance") { tag = "PlayerEntrance" };
		Scenes.Add<PlayerEntrance>(entrance);
		entrance.AddComponent<CameraFade>();
		Obj("EntranceStart", entrance.transform, start);
		if (marks.ContainsKey('e')) Obj("EntranceEnd", entrance.transform, marks['e']);
		if (marks.ContainsKey('<')) Obj("ExitEnd", entrance.transform, marks['<']);
		GameObject curtain = new GameObject("PlayerEntranceCurtainDoor") { tag = "CurtainDoor" };
		curtain.AddComponent<InGameDoor>().doorType1 = "Curtain";

		GameObject managers = new GameObject("Managers") { tag = "Managers" };
		managers.AddComponent<GameManager>();
		managers.AddComponent<TileManager>();
		managers.AddComponent<InputStateManager>();
		managers.AddComponent<UndoManager>();
		Scenes.Add<UndoManagerGUI>(managers);
		Scenes.Add<HUDManager>(managers);
		Scenes.Add<HowToPlayHD>(managers).enabled = false;
		Scenes.Add<HUDTexts>(managers);
		Scenes.Art(managers.AddComponent<GameTimer>(), "texMedalsMarks", 3);
		Scenes.Add<MsgBoxRoomCleared>(managers);
		Scenes.Art(managers.AddComponent<CrateMaterialManager>(), "box", 5, "buddyBox", 5, "grayBox", 5, "crunchBox", 5);
		managers.AddComponent<CheatManagerInGame>();
		// The settings panel, its buttons, its confirmation box and the room-cleared box, as large as on this screen.
		Scenes.Sized("SettingsBackDrop", Screen.width * 0.625f, Screen.height * 0.73f);
		Scenes.Sized("panButton", Screen.width * 0.28f, Screen.height * 0.09f);
		Scenes.Sized("msgboxPanel", Screen.width * 0.4f, Screen.height * 0.26f);
		Scenes.Sized("Debrief/frame", Screen.width * 0.6f, Screen.height * 0.52f);
		// The dialogue box and its Skip button, from the set HUDTexts picks: a 768x128 box and a 128x64 button on a 1024x768 screen.
		string set = "InGameGUI/" + (ConfigParams.ScreenIsAndroidRD() || ConfigParams.ScreenIsAndroidTablet() ? "Android" : Screen.width > 800 ? "RD" : "LD") + "/Dialogue/";
		Scenes.Size((Texture)Resources.Load(set + "DialogueBox", typeof(Texture2D)), Screen.width * 0.75f, Screen.height / 6f);
		Scenes.Size((Texture)Resources.Load(set + "Skip-normal", typeof(Texture2D)), Screen.width / 8f, Screen.height / 12f);
		managers.AddComponent<MarkManager>();
		Obj("mark", managers.transform, Vector3.zero).AddComponent<MeshRenderer>();
		Obj("markError", managers.transform, Vector3.zero).AddComponent<MeshRenderer>();

		// One objective of each kind, under the box that shows them; the tutorial's crate is the hidden
		// one, or else the first.
		GameObject box = new GameObject("MsgBoxObjective");
		MsgBoxObjective objectiveBox = Scenes.Add<MsgBoxObjective>(box);
		objectiveBox.enabled = false;
		// The panel of the size its code draws (393x196).
		Scenes.Size(objectiveBox.Panel, 393, 196);
		GameObject crate = hidden ?? (crates.Count > 0 ? crates[0] : null);
		List<GameObject> objectives = new List<GameObject>();
		Vector3 spot = marks.ContainsKey('p') ? marks['p'] : start;
		Objective<ObjGoToPosition>(box, objectives, spot);
		Objective<ObjSelectCrate>(box, objectives, spot).crate = crate;
		Objective<ObjMoveCrate>(box, objectives, spot).crate = crate;
		ObjMoveCrateToDest dest = Objective<ObjMoveCrateToDest>(box, objectives, spot);
		dest.crate = crate;
		if (plates.Count > 0) { dest.destPlate = plates[0]; dest.destPlate2 = plates[plates.Count > 1 ? 1 : 0]; }
		Objective<ObjUndo>(box, objectives, spot);
		Objective<ObjCompleteLevel>(box, objectives, spot);
		Objective<ObjAutoExit>(box, objectives, spot);
		Scenes.Add<ObjectiveManager>(box).Objectives = objectives.ToArray();

		// The web build's share prompt and its pause box, which PlayerEntrance shows after "Level1-5".
		GameObject facebook = new GameObject("FacebookAPI");
		facebook.AddComponent<FacebookAPI>();
		Scenes.Add<MsgBoxFacebookPublish>(facebook);
		Scenes.Add<MsgBoxFacebookPause>(facebook);

		GameObject sounds = new GameObject("SoundList") { tag = "SoundList" };
		sounds.AddComponent<SoundListGame>();
		int world = int.Parse(_roomName.Match(name).Groups[1].Value);
		sounds.AddComponent<SoundLevelTriggerer>().levelType = (LevelType)Math.Min(world - 1, (int)LevelType.MAYA);
	}

	static T Objective<T>(GameObject box, List<GameObject> objectives, Vector3 pos) where T : Component {
		GameObject go = Obj(typeof(T).Name, box.transform, pos);
		T o = go.AddComponent<T>();
		go.active = false;
		objectives.Add(go);
		return o;
	}
}
