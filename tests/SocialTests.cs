/*
 * Drives the game's social features end to end. Each test resets the engine and game statics in
 * its constructor, starts the program at a named scene, advances frames and taps drawn items. It
 * then checks the drawn labels and textures, the game's flags, and that the engine logged no
 * errors. Scenes are switched by the engine's level loader followed by three frames, so the new
 * scene has drawn before anything is read.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The social jobs: sign-in, achievements, scores, the purchase and the licence check, each started
// at a scene of the host's table and clicked through the game.
public class SocialTests {
	public SocialTests() { GameRun.Reset(); }


	/// <summary>
	/// Hides the imported GameRun.Tap: it makes the same check that something was drawn under that
	/// name, then runs three frames so the tap's effect is drawn before the next assertion reads
	/// it.
	/// </summary>
	static void Tap(string what) { Assert.True(Program.Tap(what), "nothing drawn as " + what); Program.Frames(3); }
	static void Load(string scene) { Application.LoadLevel(scene); Program.Frames(3); }

	// The boot scene signs in through GameCenter on the iPhone, through OpenFeint elsewhere.
	[Theory]
	[InlineData(RuntimePlatform.WindowsPlayer)]
	[InlineData(RuntimePlatform.IPhonePlayer)]
	public void SigningInLetsTheAchievementsScreenLeaveLoading(RuntimePlatform platform) {
		// Set before Start, so the boot scene started next already sees the platform.
		Application.platform = platform;
		Program.Start(null, "SceneMenuDemo");
		Program.Frames(3);
		Load(ConfigParams.SceneAchievements);
		Assert.Contains(Strings.Get(StringConsts.ACHIEVEMENTS), Labels());
		// The loading label would still show if the sign-in had not finished.
		Assert.DoesNotContain(Strings.Get(StringConsts.MENU_LOADING), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWonAreasAchievementShowsUnlockedAlsoAfterARestart() {
		// A real prefs file, so saved progress outlives the Reset and the second Start below.
		string prefs = Path.GetTempFileName();
		Program.Start(prefs, "SceneMenuDemo");
		Program.Frames(3);
		GameState.SetWonRoom(0, 0, GameState.ROOMS_PER_LEVEL - 1, 30);
		Load(ConfigParams.SceneLevelSelect);
		Assert.Contains(Strings.Get(StringConsts.ACH_UNLOCKED_AND_NEW_LVL), Labels());
		Program.Frames(5);
		// The unlock request must have been answered before the run is reset below.
		Assert.False(SolnoLioOF.GetInstance().IsWaitingResponse());
		GameRun.Reset();
		Program.Start(prefs, "SceneMenuDemo");
		Program.Frames(3);
		Load(ConfigParams.SceneAchievements);
		// After the restart only the prefs file carries the win: the first icon is unlocked and
		// the second stays locked.
		Assert.Contains("achIcons0", Textures());
		Assert.Contains("achIconsLocked1", Textures());
		Assert.Empty(Engine.Errors);
	}

	// On the iPhone the scores go through GameCenter to the engine's Social, which the leaderboard lists.
	[Fact]
	public void AWonTimedRoomsScoresAreListedOnTheAreaAndOverallBoards() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Program.Start(null, "Level1-3");
		// Seeds an earlier win of 17 in another room of the same world. The overall board then
		// totals score + 17, while the area board lists only score.
		GameState.SetWonRoom(0, 1, 0, 17);
		Program.Frames(300);
		WinByCheat();
		Assert.True(MsgBoxRoomCleared.IsOpened());
		// The time left in the cheated room is its score.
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
		// The centre of the 1024x768 screen, clicked to get past the menu's splash.
		Program.Click(512, 384);
		Program.Frames(3);
		Tap("butBuyStyle");
		// The demo flag and the achievements label both follow billing: a paid purchase clears the
		// flag and reloads the menu with achievements, while an unpaid one leaves both as they
		// were.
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
		// With the licence refused, the run stops at SceneMenuDemo after the boot and language
		// scenes, and reaches no further scene in 100 frames.
		Assert.Equal(new[] { Scenes.First, "SceneLanguage", "SceneMenuDemo" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}
}
