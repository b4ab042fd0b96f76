/*
 * Each test starts a scene with Program.Start, with or without a prefs file. Some first seed
 * PlayerPrefs, GameState, SolnoLio or BuyFullVersion. The tests then tap, click and drag through
 * the menus, options, help, credits, extras, the leaderboard and several standalone scenes. Most
 * finish by checking the loaded scene, the drawn labels or textures, and that Engine.Errors is
 * empty.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The host issue's jobs: each starts at a scene of the host's table and clicks through the game.
public class HostTests {
	public HostTests() { GameRun.Reset(); }


	[Theory]
	[InlineData("LangEN", "Tap to continue", "Play")]
	[InlineData("LangES", "Toca para continuar", "Jugar")]
	public void TheFlagChosenAtStartGivesTheMenuInItsLanguage(string flag, string tap, string play) {
		Program.Start(null, Scenes.First);
		Program.Frames(2);
		Tap(flag);
		Program.Frames(3);
		// A language flag leads past the preloader and the language screen to the demo menu and
		// then the HD menu.
		Assert.Equal(new[] { "Preloader", "SceneLanguage", "SceneMenuDemo", "SceneMenuHD" }, Engine.LoadedScenes);
		Assert.Contains(tap, Labels());
		// The click at (512, 384) passes the tap prompt.
		Program.Click(512, 384);
		Program.Frames(3);
		Assert.Contains(play, Labels());
		Assert.Contains("MainThemeSt", AudioSource.Started);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayOffersTheModesExplainsTheLockedOneAndStartsANewStory() {
		Program.Start(null, Scenes.First);
		Menu("LangEN");
		Open("Play");
		Tap("Maya challenge");
		Program.Frames(20);
		// In the demo, the Maya challenge shows an explanation instead of opening. Select level
		// does the same until a room has been played.
		Assert.Contains("The Maya challenge comes\nwith the full version.", Labels());
		Tap("OK");
		Program.Frames(2);
		Open("Story mode");
		Tap("Select level");
		Program.Frames(20);
		Assert.Contains("Play a room first to select levels.", Labels());
		Tap("OK");
		Program.Frames(2);
		Open("New game");
		Assert.Equal(ConfigParams.SceneLevelSelect, Loaded());
		// Choosing New game is enough to create a saved game.
		Assert.True(GameState.IsThereSavedGame());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheRatePromptWhenDueOpensTheStoreAndIsNotAskedAgain() {
		Program.Start(null, Scenes.First);
		// Five sessions and an install date ten days back are set before reaching the menu, so the
		// rate prompt is due when the menu opens.
		PlayerPrefs.SetInt("SessionCount", 5);
		PlayerPrefs.SetString("InstallDate", DateTime.Now.AddDays(-10).ToString());
		Menu("LangEN");
		Assert.Contains("Rate the Game", Labels());
		Tap("Yes, sure!");
		Program.Frames(2);
		Assert.Contains(ConfigParams.appStoreURL, Application.OpenedURLs);
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.Contains("Play", Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDemosBuyButtonLeavesItADemoAndTheFullVersionScreenReturnsToTheMenu() {
		Program.Start(null, Scenes.First);
		Menu("LangEN");
		Tap("butBuyStyle");
		Program.Frames(5);
		// Tapping buy in the demo leads on to the offer but leaves DEMOVERSION set.
		Assert.True(ConfigParams.DEMOVERSION);
		Tap("BuyFullVersion/WhatIsInFullVersion");
		Program.Frames(2);
		Assert.Equal("SceneBuyFullVersion", Loaded());
		Assert.Contains("BuyFullVersion/BuyFullVersion-1024", Textures());
		Tap("No, thanks");
		Program.Frames(3);
		Assert.Equal("SceneMenuHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHDOptionsSaveTheirSettingsAndEraseProgressAndAchievementsOnConfirmation() {
		string prefs = Path.GetTempFileName();
		Program.Start(prefs, Scenes.First);
		Menu("LangEN");
		// A saved game and one unlocked achievement exist first, so the erase and the reset each
		// have something to clear.
		GameState.SaveGame();
		SolnoLio.UnlockAchievement("ACH01_RD", StringConsts.ACH_UNLOCKED);
		Open("Options");
		Assert.Equal("SceneOptionsHD", Loaded());
		Tap("texRelaxMode");
		Tap("InvisibleButton");
		Tap("texNoDialoguesOff");
		Tap("Erase progress");
		Tap("Reset achievements");
		// A single Yes is tapped after both requests, and afterwards both the saved game and the
		// achievement are gone.
		Tap("Yes");
		Program.Frames(1);
		// The prefs file holds one tab-separated line per key with the type letter first: i for
		// ints, f for floats.
		Assert.Contains("i\tTIMEDMODE\t0", File.ReadAllLines(prefs));
		Assert.Contains("f\tmusicVolume\t0", File.ReadAllLines(prefs));
		Assert.False(ConfigParams.gameDialogues);
		Assert.False(GameState.IsThereSavedGame());
		Assert.False(SolnoLio.HasAchievement("ACH01_RD"));
		Tap("backArrow");
		Program.Frames(20);
		Assert.Equal("SceneMenuHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSmallOptionsSetTheGameSpeedAndNoKeepsTheProgress() {
		Screen.width = 480; Screen.height = 320;
		Program.Start(null, Scenes.First);
		Menu("LangES");
		GameState.SaveGame();
		Open("Opciones");
		Assert.Equal("SceneOptions", Loaded());
		Tap("texSpeedNormal");
		Tap("Borrar progreso");
		Tap("No");
		// Answering No leaves the saved game in place, while the speed toggle still takes effect.
		Program.Frames(1);
		Assert.True(ConfigParams.gameSpeedNormal);
		Assert.True(GameState.IsThereSavedGame());
		Tap("backArrow");
		Program.Frames(20);
		Assert.Equal("SceneMenu", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("HowToPlay", "helpPage3", "Drag with your finger to move the camera.")]
	[InlineData("SceneHowToPlayHD", "Help/RD/Page4", "Drag with the mouse to move the camera.")]
	public void HowToPlayShowsItsFourPagesThenTheMenu(string scene, string page4, string line) {
		Program.Start(null, scene);
		Program.Frames(3);
		// Three clicks turn to the fourth page, and a fourth click leaves for the HD menu, from
		// both the small and the HD help scene.
		for (int i = 0; i < 3; i++) Program.Click(500, 300);
		Assert.Contains(page4, Textures());
		Assert.Contains(line, Labels());
		Program.Click(500, 300);
		Program.Frames(2);
		Assert.Equal("SceneMenuHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheCreditsRollBackToTheMenuAndMoreGamesOpensItsLink() {
		Program.Start(null, Scenes.First);
		Menu("LangEN");
		Open("Credits");
		Assert.Equal("SceneCreditsHD", Loaded());
		Assert.Contains("Credits-cosmiclegend", AudioSource.Started);
		// 4000 frames let the credits roll to their end, after which the menu comes back on its
		// own.
		Program.Frames(4000);
		Assert.Equal("SceneMenuHD", Loaded());
		Program.Frames(3);
		Open("More games");
		Tap("texGameOnSpot");
		// The game icon opens exactly one URL.
		Assert.Single(Application.OpenedURLs);
		Tap("backArrow");
		Program.Frames(20);
		Assert.Equal("SceneMenuHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheExtrasOfTheFullVersionShowAWonAreasStripAndExplainTheLockedOnes() {
		Program.Start(null, Scenes.First);
		// Only the first area's last room is won. That gives its postcard strip, while the second
		// postcard stays disabled with an explanation.
		GameState.SetWonRoom(0, 0, GameState.ROOMS_PER_LEVEL - 1, 30);
		Menu("LangEN");
		BuyFullVersion();
		Open("Extras");
		Assert.Equal("SceneExtrasHD", Loaded());
		Tap("texPostcardIconsDis1");
		Assert.Contains("Clear the Mansion to unlock this postcard.", Labels());
		Tap("OK");
		Tap("texPostcardIcons0");
		Program.Frames(2);
		Assert.Contains("Strips/strip1-2", Textures());
		Tap("backArrow");
		Program.Frames(20);
		Tap("backArrow");
		Program.Frames(20);
		Assert.Equal("SceneMenuHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheAchievementsOfTheFullVersionShowWhichAreUnlocked() {
		Program.Start(null, Scenes.First);
		Menu("LangEN");
		BuyFullVersion();
		SolnoLio.UnlockAchievement("ACH02_RD", StringConsts.ACH_UNLOCKED);
		Open("Achievements");
		Assert.Equal("SceneAchievementsHD", Loaded());
		Assert.Contains("achIcons1", Textures());
		Assert.Contains("achIconsLocked0", Textures());
		Assert.Empty(Engine.Errors);
	}

	// The leaderboard screen is the iPhone's, whose boot signs in through GameCenter.
	[Fact]
	public void TheLeaderboardListsThePlayersScores() {
		// The platform is set before Start, so the boot takes the iPhone path.
		Application.platform = RuntimePlatform.IPhonePlayer;
		BuyFullVersion();
		Program.Start(null, "LeaderboardList");
		Program.Frames(3);
		// Both boards get 120, and then the Week tab must list 120 next to the player's name.
		SolnoLio.ReportTwoScores("ALL_RD", 120, "HSP_RD", 120);
		Program.Frames(5);
		Tap("Week");
		Program.Frames(3);
		Assert.Contains("120", Labels());
		Assert.Contains(SolnoLio.GetPlayerName(), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDemoRefusesAStartPastItsLastRoomOrAtAFullVersionScene() {
		// Refused returns a reason for a start it refuses and null otherwise.
		// Level1-(DEMOVERSION_LAST_LVL + 1) is the last demo room, and +2 is the first room past
		// it.
		Assert.NotNull(Program.Refused("Level1-" + (ConfigParams.DEMOVERSION_LAST_LVL + 2)));
		Assert.NotNull(Program.Refused("SceneExtrasHD"));
		Assert.Null(Program.Refused("Level1-" + (ConfigParams.DEMOVERSION_LAST_LVL + 1)));
	}

	// A start past the boot does first what the boot and the menus would have done: the saved game, the strings.
	[Fact]
	public void TheFlatLevelSelectStartedThereOpensAnAreasRoomGridWithTheSavedScore() {
		string prefs = Path.GetTempFileName();
		// The win is written into this prefs file, then GameState is cleared, so the 33 shown
		// later must come from loading the file at Start.
		PlayerPrefs.UseFile(prefs);
		GameState.SetWonRoom(0, 0, 0, 33);
		GameState.Reset();
		Program.Start(prefs, "LevelSelectHD");
		Program.Frames(5);
		// The invisible button opens an area's room grid, whose score line reads the loaded 33.
		Tap("InvisibleButton");
		Program.Frames(30);
		Assert.Contains("Select room", Labels());
		Assert.Contains("Score: 33", Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheEndOfDemoScreenSellsTheGameAndGoesBackToTheMenu() {
		Program.Start(null, "SceneMenuBuy");
		Program.Frames(2);
		Tap("Buy it now");
		Assert.Contains(ConfigParams.appStoreURL, Application.OpenedURLs);
		Assert.Contains("overlayEN", Textures());
		Program.Click(500, 300);
		Program.Frames(1);
		Assert.Contains("overlay2EN", Textures());
		Program.Click(500, 300);
		Program.Frames(3);
		// The scene list: the end-of-demo screen, then the demo menu and the HD menu.
		Assert.Equal(new[] { "SceneMenuBuy", "SceneMenuDemo", "SceneMenuHD" }, Engine.LoadedScenes);
		Assert.Empty(Engine.Errors);
	}

	// OnGUI runs for a layout and a repaint pass each frame; the 2 fps sprite steps once in 0.6 s.
	[Fact]
	public void TheGUISpriteSceneAnimatesAtItsFps() {
		Program.Start(null, "GUISpriteGO");
		Program.Frames(30);
		Assert.Equal(1, GameObject.Find("GUISprite").GetComponent<GUISpriteGO>().curFrame);
		Assert.Empty(Engine.Errors);
	}

	// The loaded player's sprite plays an animation asked for before any other, and a finish handler
	// that plays the next one with its own handler has that one called too.
	[Fact]
	public void TheLoadedPlayerSpritePlaysItsFirstAnimationAndChainsFinishHandlers() {
		Program.Start(null, "SpriteTextureLoader");
		Program.Frames(3);
		ModuleSprite sprite = GameObject.Find("Player/dude-hd").GetComponent<ModuleSprite>();
		var finished = new System.Collections.Generic.List<string>();
		// Returns true because no animation is current yet.
		Assert.True(sprite.SetAnimIfNotCur("WALK_SW"));
		sprite.Play(false, false, (s, anim) => {
			finished.Add(anim);
			sprite.SetAnim("WALK_NE");
			// The inner handler is registered from inside the outer one, and both animation names
			// must arrive in order.
			sprite.Play(false, false, (s2, anim2) => finished.Add(anim2));
		});
		Program.Frames(20);
		Assert.Equal(new[] { "WALK_SW", "WALK_NE" }, finished);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheMapCameraEasesAllTheWayBetweenItsHeightsWithoutAJumpAtTheTurn() {
		Program.Start(null, "SceneLevelSelect3DHD");
		Program.Frames(1);
		// Over 400 frames, tracks the largest change of height in a single frame and the highest
		// point reached.
		float last = Camera.main.transform.position.y, maxStep = 0, highest = last;
		for (int i = 0; i < 400; i++) {
			Engine.Frame();
			float y = Camera.main.transform.position.y;
			maxStep = Mathf.Max(maxStep, Mathf.Abs(y - last));
			highest = Mathf.Max(highest, y);
			last = y;
		}
		Assert.True(highest > 1.29f, "the camera rose only to " + highest);
		Assert.True(maxStep < 0.01f, "the camera jumped by " + maxStep);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATiltedMarkerSpinsAboutItsOwnAxisWithoutTumbling() {
		Program.Start(null, "MarkerRotator");
		Transform marker = GameObject.Find("MarkerRotator").transform;
		// Tilted 30 degrees about x, a marker spun about world up would tumble. Instead its up
		// axis must stay within half a degree while forward turns past 90 degrees.
		marker.rotation = Quaternion.Euler(30, 0, 0);
		Vector3 up = marker.up, forward = marker.forward;
		Program.Frames(60);
		Assert.True(Vector3.Angle(up, marker.up) < 0.5f, "the marker's axis moved by " + Vector3.Angle(up, marker.up));
		Assert.True(Vector3.Angle(forward, marker.forward) > 90f);
		Assert.Empty(Engine.Errors);
	}

	// After the Buddy Box challenge is chosen, the flat area select's room list still shows and leaves world 0's rooms.
	[Fact]
	public void TheFlatRoomListAfterTheBuddyBoxChallengeShowsTheStorysRoomsAndGoesBackToItsAreas() {
		string prefs = Path.GetTempFileName();
		Program.Start(prefs, Scenes.First);
		// Wins room 0 of the first area and room 9 of the last area of world 0, then picks the
		// Buddy Box challenge and restarts at the flat level select with the same prefs.
		GameState.SetWonRoom(0, 0, 0, 30);
		GameState.SetWonRoom(0, GameState.LEVELS_PER_GAME - 1, 9, 30);
		Menu("LangEN");
		BuyFullVersion();
		Open("Play");
		Tap("Buddy Box challenge");
		Program.Frames(20);
		Program.Start(prefs, "LevelSelect");
		Program.Frames(5);
		Tap("InvisibleButton");
		Program.Frames(30);
		Assert.Equal(2, Textures().Count(t => t == "texRoom0"));
		Tap("backArrow");
		Program.Frames(30);
		Assert.Contains("Select asylum", Labels());
		Assert.Empty(Engine.Errors);
	}

	// The bottom strip holds the back button: a drag let go there turns no page and leaves the page at rest.
	[Fact]
	public void AHelpPageDraggedAndLetGoAtTheBottomComesBackToRest() {
		Program.Start(null, "SceneHowToPlayHD");
		Program.Frames(3);
		// Drags from mid-screen to 20 pixels above the bottom edge in ten steps.
		Program.Drag(700, 300, 400, Screen.height - 20, 10);
		Program.Frames(5);
		// Only Page1 is drawn after the release.
		Assert.Equal(new[] { "Help/RD/Page1" }, Textures().Where(t => t.StartsWith("Help/RD/Page")));
		Assert.Empty(Engine.Errors);
	}

	// A walking character's bubble waits for a player that comes later, then shows each text for its whole timeout.
	[Fact]
	public void ACharactersBubbleWaitsForItsPlayerAndShowsEachTextForItsTimeout() {
		Program.Start(null, "OnCharTriggerDialog");
		GameObject player = GameObject.FindWithTag("Player");
		// With the player off for the first frames, the bubble's start must cope with finding no
		// player.
		player.SetActiveRecursively(false);
		Program.Frames(3);
		Assert.Empty(Engine.Errors);
		player.SetActiveRecursively(true);
		Until(() => GUI.Drawn.Any(r => r.text == "Hello!"), 300);
		int shown = 0;
		// Counts the frames the text stays up, capped at 300; a count of 95 to 105 matches the
		// timeout.
		for (; shown < 300 && GUI.Drawn.Any(r => r.text == "Hello!"); shown++) Engine.Frame();
		Assert.InRange(shown, 95, 105);
		Assert.Empty(Engine.Errors);
	}
}
