using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Sign-in, achievements, scores, the purchase and the licence check, through the game's screens.
public class SocialTests {
	readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

	public SocialTests() { NewRun(); }

	// A new run: the engine and the game's statics the social jobs touch, as at start.
	void NewRun() {
		Engine.Reset();
		foreach (Type t in new Type[] { typeof(SolnoLio), typeof(SolnoLioOF), typeof(SolnoLioGC), typeof(SolnoLioInApp), typeof(OpenFeintListener), typeof(IABAndroidManager) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType || typeof(System.Collections.ICollection).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
		SolnoLio.Enable = true;
		IABAndroid.testPurchasePaid = false;
		ConfigParams.DEMOVERSION = true;
		GameMode.PuzzleTimed = true;
		GameState.Reset();
		GameState.unlockAchievement = string.Empty;
		NowPlaying.LastLoadedScene = string.Empty;
		Engine.SceneLoader = delegate(string name) { if (scenes.ContainsKey(name)) scenes[name](); };
	}

	// A component with placeholder art in its asset fields and seven items in its arrays.
	static T Add<T>(GameObject go) where T : Component {
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			string n = f.Name;
			if (f.FieldType == typeof(Texture)) f.SetValue(c, Texture.Placeholder(n));
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, new GUISkin());
			else if (f.FieldType == typeof(Texture[])) f.SetValue(c, Enumerable.Range(0, 7).Select(i => (Texture)Texture.Placeholder(n + i)).ToArray());
			else if (f.FieldType == typeof(GUIStyle[])) f.SetValue(c, Enumerable.Range(0, 7).Select(i => new GUIStyle { name = n + i }).ToArray());
			else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = n });
		}
		return c;
	}

	void Load(string name, Action build) {
		scenes[name] = build;
		Engine.LoadNow(name);
	}

	// The boot scene's SolnoLio manager, signing in through the given backend.
	void Boot(SolnoLioBackend backend) {
		Load("Boot", delegate {
			GameObject go = new GameObject("SolnoLio") { tag = "SolnoLioManager" };
			go.AddComponent<OpenFeintGameInfo>();
			go.AddComponent<OpenFeintListener>();
			go.AddComponent<GameLeaderboards>();
			go.AddComponent<SolnoLioInitializer>().backendToUse = backend;
		});
		Frames(3);
	}

	static void MainCamera() {
		new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	static void Click(GUIRecord r) {
		Input.SetMousePosition(r.rect.center.x, Screen.height - r.rect.center.y);
		Input.SetMouseButton(0, true); Engine.Frame();
		Input.SetMouseButton(0, false); Engine.Frame();
	}

	static List<string> Labels() { return GUI.Drawn.Where(r => r.kind == "Label").Select(r => r.text).ToList(); }
	static List<string> Textures() { return GUI.Drawn.Where(r => r.kind == "Texture").Select(r => r.texture).ToList(); }

	void Achievements() {
		Load("Achievements", delegate { Add<AchievementList>(new GameObject("Achievements")); });
		Frames(2);
	}

	[Theory]
	[InlineData(SolnoLioBackend.OPENFEINT)]
	[InlineData(SolnoLioBackend.GAMECENTER)]
	public void SigningInLetsTheAchievementsScreenLeaveLoading(SolnoLioBackend backend) {
		Boot(backend);
		Achievements();
		Assert.DoesNotContain(Strings.Get(StringConsts.MENU_LOADING), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonAreaUnlocksItsAchievementAlsoInALaterRun() {
		string prefs = Path.GetTempFileName();
		PlayerPrefs.UseFile(prefs);
		Boot(SolnoLioBackend.OPENFEINT);
		GameState.SetWonRoom(0, 0, GameState.ROOMS_PER_LEVEL - 1, 30);
		Load("LevelSelect", delegate {
			MainCamera();
			LevelSelect3D select = Add<LevelSelect3D>(new GameObject("LevelSelect"));
			select.lvlLights = Enumerable.Range(0, 4).Select(i => new GameObject("Light" + i).AddComponent<Light>()).ToArray();
		});
		Frames(3);
		Assert.Contains(Strings.Get(StringConsts.ACH_UNLOCKED_AND_NEW_LVL), Labels());

		NewRun();
		PlayerPrefs.UseFile(prefs);
		Boot(SolnoLioBackend.OPENFEINT);
		Achievements();
		Assert.Contains("achIcons0", Textures());
		Assert.Contains("achIconsLocked1", Textures());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonTimedRoomsScoresAreListedWithThePlayersName() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Boot(SolnoLioBackend.GAMECENTER);
		GameState.SetWonRoom(0, 1, 0, 17);
		GameState.SetWonRoom(0, 0, 0, 42);
		Frames(5);
		Load("Leaderboards", delegate { Add<LeaderboardList>(new GameObject("Leaderboards")); });
		Frames(2);
		Assert.Contains("Player", Labels());
		Assert.Contains("59", Labels());
		Click(GUI.Drawn.First(r => r.kind == "Button" && r.style == "locStyles1"));
		Engine.Frame();
		Assert.Contains("42", Labels());
		Assert.DoesNotContain("59", Labels());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BuyingTheFullVersionUnlocksItOnlyWhenBillingPays(bool billingPays) {
		IABAndroid.testPurchasePaid = billingPays;
		Boot(SolnoLioBackend.OPENFEINT);
		Load("Menu", delegate {
			MainCamera();
			Camera.mainCamera.gameObject.AddComponent<CameraMenuMove>();
			GameObject go = new GameObject("Menu");
			Add<BuyButton>(go);
			Add<MsgBox>(go);
			Add<MsgBoxBuyFullVersion>(go);
			Add<MainMenu>(go);
		});
		Frames(3);
		Input.SetMouseButton(0, true); Engine.Frame();
		Input.SetMouseButton(0, false); Frames(3);
		Click(GUI.Drawn.First(r => r.kind == "Button" && r.style == "butBuyStyle"));
		Frames(3);
		Assert.Equal(!billingPays, ConfigParams.DEMOVERSION);
		Assert.Equal(billingPays, Labels().Contains(Strings.Get(StringConsts.ACHIEVEMENTS)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnAndroidTheRefusedLicenceKeepsTheGameFromGoingOn() {
		Application.platform = RuntimePlatform.Android;
		Load("Boot", delegate { Add<ARMLicenseListener>(new GameObject("License")); });
		Frames(10);
		Assert.DoesNotContain(ConfigParams.SceneMainMenu, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}
}
