using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The social jobs: sign-in, achievements, scores, the purchase and the licence check, each started
// at a scene of the host's table and clicked through the game.
public class SocialTests {
	public SocialTests() { NewRun(); }

	// A new run: the engine and the game's statics these jobs touch, as at start.
	static void NewRun() {
		Engine.Reset();
		Screen.width = 1024; Screen.height = 768;
		foreach (Type t in new Type[] { typeof(SolnoLio), typeof(SolnoLioOF), typeof(SolnoLioGC), typeof(SolnoLioInApp), typeof(OpenFeintListener), typeof(IABAndroidManager) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType || typeof(System.Collections.ICollection).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
		SolnoLio.Enable = true;
		IABAndroid.testPurchasePaid = false;
		ConfigParams.DEMOVERSION = true;
		ConfigParams.language = "en";
		GameMode.PuzzleTimed = true;
		GameState.Reset();
		GameState.unlockAchievement = string.Empty;
		NowPlaying.LastLoadedScene = string.Empty;
		MsgBoxObjective.IsOpened = false;
		OccludedObjs.Clear();
	}

	static string[] Labels() { return GUI.Drawn.Where(r => r.kind == "Label").Select(r => r.text).ToArray(); }
	static string[] Textures() { return GUI.Drawn.Where(r => r.kind == "Texture").Select(r => r.texture).ToArray(); }
	static void Tap(string what) { Assert.True(Program.Tap(what), "nothing drawn as " + what); Program.Frames(3); }
	static void Load(string scene) { Application.LoadLevel(scene); Program.Frames(3); }

	// The boot scene signs in through OpenFeint, the leaderboard scene through GameCenter.
	[Theory]
	[InlineData("SceneMenuDemo")]
	[InlineData("LeaderboardList")]
	public void SigningInLetsTheAchievementsScreenLeaveLoading(string scene) {
		Program.Start(null, scene);
		Program.Frames(3);
		Load(ConfigParams.SceneAchievements);
		Assert.Contains(Strings.Get(StringConsts.ACHIEVEMENTS), Labels());
		Assert.DoesNotContain(Strings.Get(StringConsts.MENU_LOADING), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonAreasAchievementShowsUnlockedAlsoAfterARestart() {
		string prefs = Path.GetTempFileName();
		Program.Start(prefs, "SceneMenuDemo");
		Program.Frames(3);
		GameState.SetWonRoom(0, 0, GameState.ROOMS_PER_LEVEL - 1, 30);
		Load(ConfigParams.SceneLevelSelect);
		Assert.Contains(Strings.Get(StringConsts.ACH_UNLOCKED_AND_NEW_LVL), Labels());
		NewRun();
		Program.Start(prefs, "SceneMenuDemo");
		Program.Frames(3);
		Load(ConfigParams.SceneAchievements);
		Assert.Contains("achIcons0", Textures());
		Assert.Contains("achIconsLocked1", Textures());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonTimedRoomsScoresAreListedOnTheAreaAndOverallBoards() {
		Program.Start(null, "Level1-3");
		GameState.SetWonRoom(0, 1, 0, 17);
		Program.Frames(300);
		Program.Key(KeyCode.C);
		for (int i = 0; i < 600 && !MsgBoxRoomCleared.IsOpened(); i++) Engine.Frame();
		Assert.True(MsgBoxRoomCleared.IsOpened());
		int score = GameState.GetTimeLeft(0, 0, 2);
		Load("LeaderboardList");
		Tap(Strings.Get(StringConsts.ALL_TIME));
		Assert.Contains((score + 17).ToString(), Labels());
		Assert.Contains("Player", Labels());
		Tap("locStyles1");
		Assert.Contains(score.ToString(), Labels());
		Assert.DoesNotContain((score + 17).ToString(), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheBuyButtonUnlocksTheFullVersionOnlyWhenBillingPays(bool billingPays) {
		IABAndroid.testPurchasePaid = billingPays;
		Program.Start(null, "SceneMenuDemo");
		Program.Frames(5);
		Program.Click(512, 384);
		Program.Frames(3);
		Tap("butBuyStyle");
		Assert.Equal(!billingPays, ConfigParams.DEMOVERSION);
		Assert.Equal(billingPays, Labels().Contains(Strings.Get(StringConsts.ACHIEVEMENTS)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnAndroidTheRefusedLicenceKeepsTheGameAtTheBootScene() {
		Application.platform = RuntimePlatform.Android;
		Program.Start(null, Scenes.First);
		Program.Frames(2);
		Tap("LangEN");
		Program.Frames(100);
		Assert.Equal(new[] { Scenes.First, "SceneLanguage", "SceneMenuDemo" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}
}
