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
		{ "LeaderboardList", () => { Social(SolnoLioBackend.GAMECENTER); Art(Menu<LeaderboardList>(), "levelsSel", 7, "levelsNotSel", 7, "locStyles", 7); } },
		{ "BuddyChallengeWin", () => Add<BuddyChallengeWin>("BuddyChallengeWin") },
		{ "LoadMainMenu", () => Add<LoadMainMenu>("LoadMainMenu") },
		{ "OFTest", () => Add<OFTest>("OFTest") },
		{ "GCTestObject", () => Add<GCTestObject>("GCTestObject").statusText = new GameObject("StatusText").AddComponent<GUIText>() },
		{ "AuroraSpriteCreator", AuroraSprites },
		{ "GUISpriteGO", GUISprites },
		{ "OnCharTriggerDialog", CharDialog },
		{ "SoundLevelTriggerer", Ambience },
		{ "SpriteTextureLoader", SpriteTextures },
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
		Social(SolnoLioBackend.OPENFEINT);
		Add<ARMLicenseListener>("ARMLicenseListener");
	}

	// The social sign-in, on the object that MainMenu and LeaderboardList find by its tag; the
	// leaderboard screen lists the scores of the GameCenter backend.
	static void Social(SolnoLioBackend backend) {
		GameObject social = Obj("SolnoLioManager", "SolnoLioManager");
		Add<OpenFeintGameInfo>(social);
		Add<GameLeaderboards>(social);
		Add<OpenFeintListener>(social);
		Add<SolnoLioInitializer>(social).backendToUse = backend;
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

	static void Ambience() {
		Sounds<SoundListGame>();
		Camera();
		SoundLevelTriggerer amb = Add<SoundLevelTriggerer>("SoundLevelTriggerer");
		amb.minInterval = 1; amb.maxInterval = 3;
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
	static void Size(Texture t, float width, float height) { t.width = (int)width; t.height = (int)height; }

	static GameObject Obj(string name, string tag) {
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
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
