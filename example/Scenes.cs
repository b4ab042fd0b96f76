// The host's scene table: for every scene name the code loads, the GameObjects, names, tags and
// components that the code looks up, with blank placeholder art in their asset fields. The real
// scenes are not in the repo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Scenes {
	/// <summary>The first scene: the one the web build starts with.</summary>
	public const string First = "Preloader";
	/// <summary>The folder of room files ("LevelW-R"), also read as a Resources folder; by default the
	/// sample rooms beside the program.</summary>
	public static string RoomsFolder = Path.Combine(AppContext.BaseDirectory, "rooms");

	static readonly Dictionary<string, Action> _table = new Dictionary<string, Action> {
		{ "Preloader", () => Add<Preloader>("Preloader") },
		{ "SceneLanguage", () => Add<LanguageSelector>("LanguageSelector") },
		{ "SceneMenuDemo", Boot },
		{ "SceneMenuBuy", () => { Sounds<SoundListFinalScreen>(); Add<DemoEnd>("DemoEnd"); } },
		{ "SceneBuyFullVersion", () => { Sounds<SoundListMainMenu>(); Add<BuyFullVersion>(Box(new GameObject("BuyFullVersion"))); } },
		// Components that no scene name of the code reaches, each in a scene named after it.
		{ "HowToPlay", () => { Add<StandAloneLoader>("StandAloneLoader"); Art(Add<HowToPlay>("HowToPlay"), "helpPage", 4); } },
		{ "LeaderboardList", () => Art(Menu<LeaderboardList>(), "levelsSel", 7, "levelsNotSel", 7, "locStyles", 7) },
		{ "BuddyChallengeWin", () => Add<BuddyChallengeWin>("BuddyChallengeWin") },
		{ "LevelSelect", OldLevelSelect },
		{ "LevelSelectHD", FlatLevelSelect },
		{ "LoadMainMenu", () => Add<LoadMainMenu>("LoadMainMenu") },
		{ "OFTest", () => Add<OFTest>("OFTest") },
		{ "GCTestObject", () => Add<GCTestObject>("GCTestObject").statusText = new GameObject("StatusText").AddComponent<GUIText>() },
		{ "AuroraSpriteCreator", AuroraSprites },
		{ "GUISpriteGO", GUISprites },
		{ "OnCharTriggerDialog", CharDialog },
		{ "SpriteTextureLoader", SpriteTextures },
		{ "Billboard", () => Add<Billboard>("Billboard").cameraToLook = TurningCamera().camera },
		{ "CameraAutoRotate", () => TurningCamera() },
		{ "PanelSlider", () => {
			PanelSlider panel = Add<PanelSlider>("PanelSlider");
			panel.minXValue = -Screen.width / 2f; panel.maxXValue = Screen.width / 2f;
			panel.minYValue = -Screen.height / 2f; panel.maxYValue = Screen.height / 2f;
		} },
		{ "Torch", () => Lamp().AddComponent<Torch>() },
		{ "Tube", () => { Sounds<SoundListGame>(); Lamp().AddComponent<Tube>(); } },
		{ "DoorSwitchDeactivator", () => {
			GameObject go = Obj("DoorSwitchDeactivator", null);
			go.AddComponent<BoxCollider>().isTrigger = true;
			go.AddComponent<MeshRenderer>();
			Add<DoorSwitchDeactivator>(go).switchHub = Obj("DoorSwitchHub", null).AddComponent<DoorSwitchHub>();
		} },
	};

	static Scenes() {
		// The small, Android and HD names that ConfigParams gives: small ones hold the plain classes,
		// Android and HD ones the HD classes, where the code has both.
		Sizes("SceneMenu", "SceneMenuAndroid", "SceneMenuHD", MainMenu);
		Sizes("SceneOptions", "SceneOptionsAndroid", "SceneOptionsHD", () => Size(Menu<Options>().msgBoxPanel, 338, 154), OptionsHD);
		Sizes("SceneCredits", "SceneCreditsAndroid", "SceneCreditsHD", Credits);
		Sizes("SceneExtras", "SceneExtrasAndroid", "SceneExtrasHD", Extras);
		Sizes("SceneMoreGames", "SceneMoreGamesAndroid", "SceneMoreGamesHD", () => Menu<MoreGames>());
		Sizes("SceneAchievements", "SceneAchievementsAndroid", "SceneAchievementsHD", Achievements);
		Sizes("SceneBuddyBoxWinLD", "SceneBuddyBoxWinAndroid", "SceneBuddyBoxWin", BuddyBoxWin);
		Sizes("SceneTempleWinLD", "SceneTempleWinAndroid", "SceneTempleWin", TempleWin);
		// No small how-to-play scene: ConfigParams gives small screens the HD one.
		Sizes("SceneHowToPlayHD", "SceneHowToPlayAndroid", "SceneHowToPlayHD", () => Menu<HowToPlayHD>());
		Sizes("SceneLevelSelect3D", "SceneLevelSelect3DAndroid", "SceneLevelSelect3DHD", LevelSelect3D);
		Sizes("SceneWinLevelLD", "SceneWinLevelAndroid", "SceneWinLevelHD", WinLD, WinHD);
		// Components that need nothing but their own object.
		foreach (Type t in new[] { typeof(MarkerRotator), typeof(KoreanStringsTexCleaner),
				typeof(StrLoader), typeof(OrientationChanger), typeof(StateManager), typeof(TileObject), typeof(TileMainMesh) }) {
			Type c = t;
			_table[c.Name] = () => new GameObject(c.Name).AddComponent(c);
		}
	}

	/// <summary>The scene names in build order: the table's, then the rooms.</summary>
	public static IEnumerable<string> Names {
		get {
			foreach (string n in _table.Keys) yield return n;
			foreach (string n in RoomBuilder.Names) yield return n;
		}
	}

	public static void Build(string name) {
		Action build;
		if (_table.TryGetValue(name, out build)) build();
		else if (RoomBuilder.IsRoom(name)) RoomBuilder.Build(name, RoomsFolder);
		else Console.Error.WriteLine("error: the scene table has no scene " + name);
	}

	static void Sizes(string small, string android, string hd, Action plain, Action hdBuild = null) {
		_table[small] = plain; _table[android] = _table[hd] = hdBuild ?? plain;
	}

	// The boot scene: strings and the rate prompt, the social sign-in and the licence check that
	// loads the main menu.
	static void Boot() {
		Add<GameInitializer>("GameInitializer");
		RateUs rate = Add<RateUs>("RateUs");
		rate.PROMPT_AT = 5;
		rate.DAYS_AFTER_INSTALL = 3;
		rate.LINK_TO_MARKET = ConfigParams.appStoreURL;
		SignIn();
		Add<ARMLicenseListener>("ARMLicenseListener");
	}

	/// <summary>The boot's social sign-in, on the object that MainMenu and LeaderboardList find by its tag:
	/// GameCenter on the iPhone, OpenFeint on every other platform.</summary>
	public static void SignIn() {
		GameObject social = Obj("SolnoLioManager", "SolnoLioManager");
		Add<OpenFeintGameInfo>(social);
		Add<GameLeaderboards>(social);
		Add<OpenFeintListener>(social);
		Add<SolnoLioInitializer>(social).backendToUse = Application.platform == RuntimePlatform.IPhonePlayer ? SolnoLioBackend.GAMECENTER : SolnoLioBackend.OPENFEINT;
		Art(social.GetComponent<SolnoLioStatusGUI>());
	}

	static void MainMenu() {
		Sounds<SoundListMainMenu>();
		Camera().AddComponent<CameraMenuMove>();
		GameObject go = Box(new GameObject("MainMenu"));
		Add<MsgBoxBuyFullVersion>(go);
		Add<BuyButton>(go);
		Add<MainMenu>(go).room = new GameObject("Room");
	}

	static T Menu<T>() where T : Component {
		Sounds<SoundListMenues>();
		return Add<T>(typeof(T).Name);
	}

	// The four panels and the erase box of the size of the screen they share.
	static void OptionsHD() {
		OptionsHD o = Menu<OptionsHD>();
		Size(o.texFrame, Screen.width * 0.4f, Screen.height * 0.33f);
		Size(o.msgBoxPanel, Screen.width * 0.5f, Screen.height * 0.45f);
	}

	static void Credits() { Sounds<SoundListCredits>(); Add<Credits>("Credits"); }

	static void Extras() {
		ShowStrips strips = Menu<ShowStrips>();
		Art(strips, "texPostcardIcons", 6, "texPostcardIconsDis", 6, "texPostcardIconsHover", 6, "rectPostcard", 6, "texIcons", 6);
		strips.stripFrameCount = new int[] { 3, 3, 3, 3, 3, 3 };
		Box(strips.gameObject);
	}

	// Two columns of three panels under the title.
	static void Achievements() {
		AchievementList a = Menu<AchievementList>();
		Art(a, "achIcons", 6, "achIconsLocked", 6);
		Size(a.texBackPanel, Screen.width * 0.45f, Screen.height * 0.18f);
		Size(a.texBackPanelDis, Screen.width * 0.45f, Screen.height * 0.18f);
	}

	static void BuddyBoxWin() { Sounds<SoundListMainMenu>(); Add<LevelBuddyBoxWin>("LevelBuddyBoxWin"); }

	static void TempleWin() { Sounds<SoundListMainMenu>(); Add<LevelTempleWin>("LevelTempleWin"); }

	// The level select: the 3D map of world 0's areas, picked by name under the pointer, and the room
	// grids of the three worlds, which LevelSelectManager shows by the last event.
	static void LevelSelect3D() {
		Sounds<SoundListMenues>();
		GameObject cam = Camera();
		cam.transform.position = new Vector3(0, 1.2f, 10);
		cam.transform.rotation = Quaternion.Euler(0, 180, 0);
		cam.AddComponent<CameraBasicEasing>();
		Add<MsgBoxRoomStats>("MsgBoxStats").enabled = false;
		Sized("Debrief/frame", Screen.width * 0.6f, Screen.height * 0.52f);
		GameObject w1 = RoomGrid<LevelSelectLvlHD>("LevelSelectW1");
		LevelSelect3D map = Add<LevelSelect3D>(w1);
		LevelSelect3DEnabler areas = Add<LevelSelect3DEnabler>(w1);
		areas.Map = Solid("Map", w1, new Vector3(0, -0.05f, 0), new Vector3(20, 0.1f, 20));
		string[] names = { "Hospital", "Mansion", "Prison", "Tesla" };
		map.lvlLights = new Light[names.Length];
		for (int i = 0; i < names.Length; i++) {
			GameObject area = Solid(names[i], w1, new Vector3(3 - 2 * i, 0.75f, 0), Vector3.one * 1.5f);
			Obj("Marker", null).transform.parent = area.transform;
			area.transform.Find("Marker").position = area.transform.position + new Vector3(0, 1, 3);
			map.lvlLights[i] = Obj(names[i] + "Light", null).AddComponent<Light>();
			map.lvlLights[i].transform.parent = area.transform;
			typeof(LevelSelect3DEnabler).GetField(names[i]).SetValue(areas, area);
			typeof(LevelSelect3DEnabler).GetField(names[i] + "Light").SetValue(areas, map.lvlLights[i]);
		}
		w1.SetActiveRecursively(false);
		LevelSelectManager manager = Add<LevelSelectManager>("LevelSelectManager");
		manager.lvlSelectW1 = w1;
		manager.lvlSelectW2 = RoomGrid<LevelSelectLvlHD>("LevelSelectW2");
		manager.lvlSelectW3 = RoomGrid<LevelSelectLvlHD>("LevelSelectW3");
		manager.lvlSelectW2.active = manager.lvlSelectW3.active = false;
		Add<CheatManager>(manager.gameObject);
	}

	/// <summary>A room grid, off until its level select enables it, with its message box and demo buy button.</summary>
	static GameObject RoomGrid<T>(string name) where T : MonoBehaviour {
		GameObject go = Box(new GameObject(name));
		Add<BuyButton>(go);
		Rooms(Add<T>(go));
		return go;
	}

	static void Rooms(MonoBehaviour grid) {
		Art(grid, "texLevelIcon", 4, "texRoom", 4, "texRoomSel", 4, "texRoomDis", 4, "texMedal", 3);
		grid.enabled = false;
	}

	/// <summary>A solid object with a renderer, on the 3D map.</summary>
	static GameObject Solid(string name, GameObject parent, Vector3 pos, Vector3 size) {
		GameObject go = Obj(name, null);
		go.transform.parent = parent.transform;
		go.transform.position = pos;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	// The older flat area select of the small screens, with its room list and the cheat panel that
	// reloads them.
	static void OldLevelSelect() {
		Sounds<SoundListMenues>();
		GameObject go = RoomGrid<LevelSelectLvl>("LevelSelect");
		Art(Add<LevelSelect>(go), "texLvlIntro", 4);
		GUISpriteManager shine = Add<GUISpriteManager>(go);
		shine.rows = shine.cols = 2;
		shine.enabled = false;
		Add<CheatManager>("CheatManager");
	}

	// The flat area select over the area sprites, with the room lists of both screen sizes.
	static void FlatLevelSelect() {
		Sounds<SoundListMenues>();
		Camera().GetComponent<Camera>().orthographic = true;
		Add<MsgBoxRoomStats>("MsgBoxStats").enabled = false;
		LevelSprRefs sprites = Add<LevelSprRefs>("LevelSelectSprites");
		foreach (FieldInfo f in typeof(LevelSprRefs).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			f.SetValue(sprites, new GameObject(f.Name, typeof(MeshRenderer)));
		GameObject go = RoomGrid<LevelSelectLvlHD>("LevelSelectHD");
		Rooms(Add<LevelSelectLvl>(go));
		go.AddComponent<MaterialAnim>();
		LevelSelectHD select = Add<LevelSelectHD>(go);
		Art(select, "texLvlIntro", 4);
		select.backdrop = new GameObject("Backdrop", typeof(MeshRenderer));
	}

	// The area-complete cutscene of the HD screens: LevelWinHD on "LevelWin" with the dialogue box
	// and the unlock box, under it the cutscene of each area, and the objective the dialogue begins
	// to move it on.
	static void WinHD() {
		Win<LevelWinStageHD>();
		GameObject go = Obj("LevelWin", null);
		Add<HUDTexts>(go);
		Add<MsgBoxUnLock>(go).enabled = false;
		LevelWinHD win = Add<LevelWinHD>(go);
		Type[] areas = { typeof(Level1Win), typeof(Level2Win), typeof(Level3Win), typeof(Level4Win) };
		win.lvlWin = new GameObject[areas.Length];
		for (int i = 0; i < areas.Length; i++) {
			GameObject area = win.lvlWin[i] = Obj(areas[i].Name, null);
			area.transform.parent = go.transform;
			Component c = area.AddComponent(areas[i]);
			Art(c);
			areas[i].GetField("transfer").SetValue(c, WinSprite("Transfer", area, "Dude_pass_by").gameObject);
			if (i == 3) ((Level4Win)c).zipzap = WinSprite("ZipZap", area, "").gameObject;
			area.SetActiveRecursively(false);
		}
	}

	// The older area-complete cutscene of the small screens, on "EscapeAnim"; its sprites start
	// before it, so that its walk-by is not turned into their looped default.
	static void WinLD() {
		Win<LevelWinStage>();
		GameObject go = Obj("EscapeAnim", null);
		Add<HUDTexts>(go);
		Add<MsgBoxUnLock>(go).enabled = false;
		ModuleSprite transfer = WinSprite("Transfer", go, "Dude_pass_by"), zipZap = WinSprite("ZipZap", go, "");
		LevelWin win = Add<LevelWin>(go);
		win.sprTransfer = transfer;
		win.sprZipZap = zipZap;
	}

	// What both cutscenes hold: their sounds, the camera that fades, the sprites' material, and the
	// stage objective that the dialogue script begins each time the cutscene goes on.
	static void Win<T>() where T : Component {
		Sounds<SoundListLevelWin>();
		Camera().AddComponent<CameraFade>();
		MaterialDictionary sprites = Add<MaterialDictionary>("AuroraSpriteManager");
		sprites.spriteMat = new[] { Material.Placeholder("transfer") };
		sprites.spriteMat[0].mainTexture = Texture.Placeholder("transfer");
		GameObject box = Obj("MsgBoxObjective", null);
		GameObject stage = Obj(typeof(T).Name, null);
		stage.transform.parent = box.transform;
		stage.AddComponent<T>();
		stage.active = false;
		Add<ObjectiveManager>(box).Objectives = new[] { stage };
	}

	static ModuleSprite WinSprite(string name, GameObject parent, string anim) {
		GameObject go = new GameObject(name, typeof(MeshRenderer), typeof(MeshFilter));
		go.transform.parent = parent.transform;
		ModuleSprite s = go.AddComponent<ModuleSprite>();
		s.spriteName = "transfer";
		s.spriteDefAnim = anim;
		return s;
	}

	// The sprite creator with the prefab it clones and the material dictionary it reads.
	static void AuroraSprites() {
		GameObject prefab = new GameObject("AuroraSprite", typeof(MeshRenderer), typeof(MeshFilter));
		Add<ModuleSprite>(prefab);
		GameObject go = Obj("AuroraSpriteManager", null);
		Art(Add<MaterialDictionary>(go), "spriteMat", 1);
		Add<AuroraSpriteCreator>(go).auroraSprite = prefab;
	}

	static void GUISprites() {
		GUISpriteManager sheet = Add<GUISpriteManager>("GUISprite");
		sheet.rows = 2; sheet.cols = 2;
		GUISpriteGO spr = Add<GUISpriteGO>(sheet.gameObject);
		spr.sprMgm = sheet;
		spr.isPlaying = spr.isLooped = true;
	}

	// A player that walks into a trigger, which shows its text over the player.
	static void CharDialog() {
		Camera().transform.position = new Vector3(0, 0, -10);
		Add<OnCharDialogManager>("OnCharDialogManager");
		GameObject trigger = Obj("DialogTrigger", null);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		OnCharTriggerDialog dialog = Add<OnCharTriggerDialog>(trigger);
		dialog.txt = "Hello!|Where am I?";
		dialog.attachToTag = "Player";
		dialog.textTimeout = 2;
		GameObject player = Obj("Player", "Player");
		player.AddComponent<BoxCollider>();
		player.AddComponent<Rigidbody>();
		CameraMenuMove walk = player.AddComponent<CameraMenuMove>();
		walk.startPos = player.transform.position = new Vector3(-1.2f, 0, 0);
		walk.finalPos = new Vector3(18.8f, 0, 0);
		walk.startMove = true;
	}

	// The player's "dude-hd" sprite, whose material the loader adds to the dictionary.
	static void SpriteTextures() {
		GameObject sprite = new GameObject("dude-hd", typeof(MeshRenderer), typeof(MeshFilter));
		Add<ModuleSprite>(sprite);
		sprite.transform.parent = Obj("Player", "Player").transform;
		GameObject go = Obj("AuroraSpriteManager", null);
		Art(Add<MaterialDictionary>(go), "spriteMat", 1);
		Add<SpriteTextureLoader>(go);
	}

	/// <summary>The message box, its panel as large as the one the options screen centres.</summary>
	static GameObject Box(GameObject go) { Size(Add<MsgBox>(go).backdrop, 338, 154); return go; }

	/// <summary>Placeholder art of the size the real art has on this screen.</summary>
	public static void Size(Texture t, float width, float height) { t.width = (int)width; t.height = (int)height; }

	/// <summary>The same for art that the code loads from its Resources folder (RD set on screens wider than 480, else LD).</summary>
	public static void Sized(string path, float width, float height) {
		Size((Texture)Resources.Load("InGameGUI/" + (Screen.width > 480 ? "RD/" : "LD/") + path, typeof(Texture2D)), width, height);
	}

	static GameObject Obj(string name, string tag) {
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		return go;
	}

	static GameObject Lamp() { GameObject go = Obj("Lamp", null); go.AddComponent<Light>(); return go; }

	/// <summary>The main camera, swinging its yaw from -45 to 45 degrees and back.</summary>
	static GameObject TurningCamera() {
		GameObject go = Camera();
		CameraAutoRotate turn = go.AddComponent<CameraAutoRotate>();
		turn.startRot = -45; turn.finalRot = 45;
		return go;
	}

	/// <summary>The scene's sound table, on the object tagged "SoundList".</summary>
	static void Sounds<T>() where T : SoundList { Obj("SoundList", "SoundList").AddComponent<T>(); }

	/// <summary>The camera that Camera.main finds.</summary>
	static GameObject Camera() { GameObject go = Obj("Main Camera", "MainCamera"); go.AddComponent<Camera>(); return go; }

	/// <summary>A new object of that name with the component, its asset fields given placeholder art.</summary>
	public static T Add<T>(string name) where T : Component { return Add<T>(new GameObject(name)); }

	public static T Add<T>(GameObject go) where T : Component {
		T c = go.AddComponent<T>();
		Art(c);
		return c;
	}

	/// <summary>Gives every empty asset field of the component blank placeholder art named after the field,
	/// and every unnamed style the field's name; arrays get the length given for them.</summary>
	public static void Art(Component c, params object[] arrayLengths) {
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		for (int i = 0; i + 1 < arrayLengths.Length; i += 2) lengths[(string)arrayLengths[i]] = (int)arrayLengths[i + 1];
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t.IsArray && lengths.ContainsKey(f.Name)) {
				Array a = Array.CreateInstance(t.GetElementType(), lengths[f.Name]);
				for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(t.GetElementType(), f.Name + i), i);
				f.SetValue(c, a);
			} else if (v == null || (v is GUIStyle && ((GUIStyle)v).name == "")) {
				v = Placeholder(t, f.Name);
				if (v != null) f.SetValue(c, v);
			}
		}
	}

	static object Placeholder(Type t, string name) {
		if (t == typeof(Texture) || t == typeof(Texture2D)) return Texture.Placeholder(name);
		if (t == typeof(Material)) return Material.Placeholder(name);
		if (t == typeof(AudioClip)) return AudioClip.Placeholder(name);
		if (t == typeof(GUISkin)) return new GUISkin { name = name };
		if (t == typeof(GUIStyle)) return new GUIStyle { name = name };
		return null;
	}
}
