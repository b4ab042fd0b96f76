/*
 * Runs the game headlessly, with no real window or device, through the GameRun and Program
 * helpers. Tests start a scene, advance frames and tap drawn labels or objects, then check the
 * scenes loaded, the labels and textures drawn, PlayerPrefs and GameState. Progress is set up in
 * one of two ways: WonRooms writes wins straight into GameState, or a room is won with the cheat
 * and play goes on through the real menus. Most tests finish by asserting that Engine.Errors is
 * empty, so an error raised anywhere along the walked path fails them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The flow issue's jobs: the level select, rooms in sequence, the room-cleared box, the in-game
// settings panel, the timer, the cheats and the saved progress, through the host's scene table and
// the sample rooms.
public class FlowTests {
	/// <summary>
	/// xUnit builds a fresh instance for every test, so GameRun.Reset runs before each one.
	/// </summary>
	public FlowTests() { GameRun.Reset(); }

	/// <summary>
	/// Clicks the centre of a drawn control's recorded rect. It is used where the control is picked
	/// by style and position rather than by a label that Tap could name.
	/// </summary>
	static void ClickMiddle(GUIRecord r) { Program.Click(r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2); }

	// From the first scene (started) to the story mode's New game / Continue menu.
	static void StoryMenu() {
		Menu("LangEN");
		Tap("Play");
		// The frame waits let each menu's transition finish before the next tap arrives.
		Program.Frames(30);
		Tap("Story mode");
		Program.Frames(40);
	}

	// Starts at a room and plays its walk-in.
	static void Room(string name) { Program.Start(null, name); Program.Frames(300); }

	/// <summary>
	/// Records wins directly into GameState for world 0, area 0, at rooms 0, 1, 2 and on, with each
	/// value as that room's time left. WonRooms(33, 40, 20) wins the first three rooms, and 33 + 40
	/// + 20 gives the 93 the room grid shows as the score.
	/// </summary>
	static void WonRooms(params int[] timeLeft) { for (int r = 0; r < timeLeft.Length; r++) GameState.SetWonRoom(0, 0, r, timeLeft[r]); }

	[Fact]
	public void TheLaunchCountsASessionAndTheBootsLoadingTextLeavesWithIt() {
		Program.Start(null, Scenes.First);
		StoryMenu();
		// A first launch counts exactly one session and stores an install date; the rate-prompt
		// test in HostTests seeds these same keys.
		Assert.Equal(1, PlayerPrefs.GetInt("SessionCount"));
		Assert.True(PlayerPrefs.HasKey("InstallDate"));
		Assert.DoesNotContain(Strings.Get(StringConsts.MENU_LOADING), Labels());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(1024, 768)]
	[InlineData(480, 320)]
	public void NewGameOpensOnlyTheFirstAreaWhoseIntroLeadsToItsFirstRoom(int w, int h) {
		Screen.width = w; Screen.height = h;
		Program.Start(null, Scenes.First);
		StoryMenu();
		Open("New game");
		Assert.Equal(ConfigParams.SceneLevelSelect, Loaded());
		// On a new game only the Hospital is open: tapping the Mansion just leaves the area-select
		// prompt up, while tapping the Hospital shows its welcome intro.
		Program.TapObject("Mansion");
		Program.Frames(30);
		Assert.Contains("Select asylum", Labels());
		Program.TapObject("Hospital");
		Program.Frames(30);
		Assert.Contains("Welcome to the Hospital", Labels());
		// Tapping past the intro goes straight to Level1-1, the area's first room.
		Tap("Tap to continue");
		Program.Frames(3);
		Assert.Equal("Level1-1", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(1024, 768)]
	[InlineData(480, 320)]
	public void SelectLevelShowsTheRoomGridAndTheStatsBoxPlaysTheRoom(int w, int h) {
		Screen.width = w; Screen.height = h;
		Program.Start(null, Scenes.First);
		WonRooms(33, 40, 20);
		StoryMenu();
		Open("Select level");
		Program.TapObject("Hospital");
		Program.Frames(30);
		// There are ten rooms per area, three are won and the fourth is unlocked, which leaves six
		// disabled room icons.
		Assert.Equal(6, Textures().Count(t => t == "texRoomDis0"));
		Assert.Contains("texMedal2", Textures());
		Assert.Contains("texMedal1", Textures());
		Assert.Contains("Score: 93", Labels());
		// ElementAt(3) is room index 3, the first one not yet won. Its stats box therefore shows
		// no medal, and Play loads Level1-4, because room names count from 1.
		ClickMiddle(GUI.Drawn.Where(r => r.style == "InvisibleButton" && r.rect.width < w / 2).ElementAt(3));
		Program.Frames(80);
		Assert.Contains("Room stats", Labels());
		Assert.Contains("No medal yet. Try again!", Labels());
		Tap("Play");
		Program.Frames(150);
		Assert.Equal("Level1-4", Loaded());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ContinueGoesStraightToTheLastPlayedRoom() {
		Program.Start(null, Scenes.First);
		WonRooms(33, 40, 20);
		StoryMenu();
		Open("Continue");
		// Skip(4) passes over the boot's four scenes, as HostTests lists them. Continue then loads
		// only the level select and Level1-4, the room after the three won.
		Assert.Equal(new[] { "SceneLevelSelect3DHD", "Level1-4" }, Engine.LoadedScenes.Skip(4));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WinningARoomShowsTheClearedBoxAndNextLoadsTheNextRoom() {
		Room("Level1-3");
		WinByCheat();
		// Level1-3 is room index 2. Its saved score is the time left, and the cleared box shows
		// that number twice.
		string score = GameState.GetTimeLeft(0, 0, 2).ToString();
		Assert.Contains("Room stats", Labels());
		Assert.Contains("InGameGUI/RD/Debrief/gold", Textures());
		Assert.Equal(2, Labels().Count(l => l == score));
		Tap("Next");
		// The Next transition takes a varying number of frames, so the test waits for the scene
		// with a 2000-frame cap.
		Until(() => Loaded() == "Level1-4", 2000);
		Assert.Equal("Level1-4", Loaded());
		Assert.True(GameState.IsRoomUnLocked(0, 0, 3));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheClearedBoxReplaysTheRoomOrGoesBackToTheRoomGrid() {
		Room("Level1-3");
		WinByCheat();
		Tap("Replay");
		Program.Frames(80);
		// Replay reloads the same room, so the scene list now holds Level1-3 twice. The 300 frames
		// that follow replay the walk-in before the next cheat.
		Assert.Equal(new[] { "Level1-3", "Level1-3" }, Engine.LoadedScenes);
		Program.Frames(300);
		WinByCheat();
		Tap("Back");
		Program.Frames(80);
		Assert.Equal("SceneLevelSelect3DHD", Loaded());
		Assert.Contains("Select room", Labels());
		Assert.Contains("texRoom0", Textures());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackToTheRoomGridLeavesTheAreaSelectOff() {
		Room("Level1-3");
		WinByCheat();
		Tap("Back");
		Program.Frames(80);
		Assert.Contains("Select room", Labels());
		Assert.DoesNotContain("Select asylum", Labels());
		Assert.Single(GUI.Drawn, r => r.style == "backArrow");
	}

	[Fact]
	public void TheDemoEndsAfterRoomSixAndKeepsTheLaterRoomsLocked() {
		Room("Level1-6");
		WinByCheat();
		Tap("Next");
		Until(() => Loaded() == "SceneBuyFullVersion", 2000);
		Assert.Equal("SceneBuyFullVersion", Loaded());
		// Level1-6 is room index 5. Index 6 stays locked in the demo, so Next goes to the buy
		// screen instead of a seventh room.
		Assert.False(GameState.IsRoomUnLocked(0, 0, 6));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSettingsPanelSetsVolumesAndModeShowsTheHelpAndConfirmsResetAndExits() {
		Room("Level1-3");
		Tap("settings");
		Program.Frames(25);
		// After 25 frames the panel still starts above the top of the screen, so its slide must
		// take longer than that.
		Assert.True(GUI.Drawn.First(r => r.text == "Settings").rect.y < 0, "the panel slid in faster than its second");
		Program.Frames(35);
		// These clicks are checked only by their results: after the second and fourth invisible
		// buttons, music sits at 0.5 and effects at 0. Tapping relax-OFF turns the timed mode off.
		GUIRecord[] volumes = GUI.Drawn.Where(r => r.style == "invisibleButton").ToArray();
		ClickMiddle(volumes[1]);
		ClickMiddle(volumes[3]);
		Tap("InGameGUI/RD/relax-OFF");
		Assert.Equal(0.5f, ConfigParams.musicVolume);
		Assert.Equal(0f, ConfigParams.fxVolume);
		Assert.False(GameMode.PuzzleTimed);
		Tap("How to play");
		Program.Frames(20);
		Assert.Contains("Help/RD/Page1", Textures());
		Tap("backArrow");
		Program.Frames(20);
		// Restart asks for confirmation first. Yes reloads the room, which is why Level1-3 then
		// appears twice in the scene list.
		Tap("Restart room");
		Program.Frames(1);
		Assert.Contains("Restart this room?", Labels());
		Tap("Yes");
		Program.Frames(300);
		Assert.Equal(new[] { "Level1-3", "Level1-3" }, Engine.LoadedScenes);
		Tap("settings");
		Program.Frames(60);
		Tap("Exit to main menu");
		Program.Frames(1);
		Assert.Contains("Exit to the main menu?", Labels());
		// No closes the first question, and the other exit is asked at once. Only that second
		// question's Yes leaves, to the room grid.
		Tap("No");
		Tap("Exit to room select");
		Program.Frames(1);
		Assert.Contains("Exit to room select?", Labels());
		Tap("Yes");
		Program.Frames(5);
		Assert.Equal("SceneLevelSelect3DHD", Loaded());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// The timer is taken as the first label made of exactly three digits; int.Parse turns a label
	/// such as "058" into 58.
	/// </summary>
	static int TimerShown() { return int.Parse(GUI.Drawn.First(r => r.kind == "Label" && r.text != null && r.text.Length == 3 && r.text.All(char.IsDigit)).text); }

	[Fact]
	public void TheTimerCountsDownThroughTheMedalBandsAndItsScoreIsSavedAsTheRoomsBest() {
		Room("Level1-4");
		int start = TimerShown();
		Program.Frames(100);
		// Exactly 2 must come off the count over 100 frames, so a countdown that runs faster or
		// slower than the frame clock fails here.
		Assert.Equal(start - 2, TimerShown());
		Assert.Contains("texTimeBarContent", Textures());
		// Once the count drops below 45, the bar switches to its second content texture.
		Until(() => TimerShown() < 45, 2000);
		Assert.Contains("texTimeBarContent2", Textures());
		Program.TapObject("Crate1");
		Program.TapCell(2, 3);
		Until(MsgBoxRoomCleared.IsOpened, 2000);
		int score = GameTimer.GetScore();
		// The room is won only after the timer fell under 45, so the score (the time left) lies
		// between 1 and 44.
		Assert.InRange(score, 1, 44);
		Assert.Equal(score, GameState.GetTimeLeft(0, 0, 3));
		// The world key's string starts with rooms 0 to 2 unplayed as "00", then room 3 as "1"
		// followed by the score. For example, a score of 30 gives "00,00,00,130,".
		Assert.StartsWith("00,00,00,1" + score + ",", PlayerPrefs.GetString(GameState.KEY_WORLD_1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheCheatsFinishARoomByTheCornersAndUnlockAreasAndRoomsByC() {
		Room("Level1-3");
		WinByCheat();
		Tap("Back");
		Program.Frames(80);
		// C on the room grid opens the cheat panel. Its L2 enables area index 1 and its R6 unlocks
		// room index 5 of area 0.
		Program.Key(KeyCode.C);
		Tap("L2: En");
		Tap("R6: En");
		Tap("Close");
		Assert.True(GameState.IsLevelEnabled(0, 1));
		Assert.True(GameState.IsRoomUnLocked(0, 0, 5));
		Tap("backArrow");
		Program.Frames(30);
		Program.TapObject("Mansion");
		Program.Frames(30);
		Assert.Contains("Welcome to the Mansion", Labels());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheRoomCheatDuringTheWalkInDoesNothing() {
		Program.Start(null, "Level1-3");
		// Ten frames in, the room is still in its walk-in. Pressing C at this point must neither
		// log an error nor open the cleared box.
		Program.Frames(10);
		Program.Key(KeyCode.C);
		Assert.Empty(Engine.Errors);
		Assert.False(MsgBoxRoomCleared.IsOpened());
	}

	[Fact]
	public void ErasingProgressInTheOptionsLocksEverythingAgain() {
		Program.Start(null, Scenes.First);
		// Ten wins fill area 0, which opens the Mansion before the erase; the test then checks
		// that the erase closes it again.
		WonRooms(33, 40, 20, 10, 10, 10, 10, 10, 10, 30);
		StoryMenu();
		// Two back arrows step from the story menu back to the main menu, where Options is
		// reached.
		Tap("backArrow");
		Program.Frames(30);
		Tap("backArrow");
		Program.Frames(30);
		Open("Options");
		Tap("Erase progress");
		Tap("Yes");
		Program.Frames(1);
		Tap("backArrow");
		Program.Frames(30);
		Tap("Play");
		Program.Frames(30);
		Tap("Story mode");
		Program.Frames(40);
		Open("New game");
		Program.TapObject("Mansion");
		Program.Frames(30);
		Assert.DoesNotContain("Welcome to the Mansion", Labels());
		Assert.False(GameState.IsRoomUnLocked(0, 0, 1));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ProgressBestScoresAndSettingsCarryOverToTheNextRun() {
		string prefs = Path.GetTempFileName();
		Program.Start(prefs, "Level1-3");
		Program.Frames(300);
		WinByCheat();
		int best = GameState.GetTimeLeft(0, 0, 2);
		Tap("Next");
		Until(() => Loaded() == "Level1-4", 2000);
		Program.Frames(300);
		Tap("settings");
		Program.Frames(60);
		ClickMiddle(GUI.Drawn.Where(r => r.style == "invisibleButton").ElementAt(1));
		Tap("InGameGUI/RD/relax-OFF");
		// Resets the engine and GameState, and sets the settings to other values. After this, only
		// the prefs file can bring the old values back at the next Start.
		Engine.Reset();
		GameState.Reset();
		ConfigParams.musicVolume = 1f;
		GameMode.PuzzleTimed = true;
		NowPlaying.LastLoadedScene = string.Empty;
		Program.Start(prefs, Scenes.First);
		StoryMenu();
		// Continue appears on the story menu, which shows the saved game was read back from the
		// file.
		Assert.Contains("Continue", Labels());
		Assert.Equal(0.5f, ConfigParams.musicVolume);
		Assert.False(GameMode.PuzzleTimed);
		Assert.Equal(best, GameState.GetTimeLeft(0, 0, 2));
		Assert.True(GameState.IsRoomUnLocked(0, 0, 3));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSavedGameHoldsEachRoomsWonFlagAndBestTimeAndLoadsBack() {
		GameState.SetWonRoom(0, 0, 0, 33);
		GameState.SetWonRoom(0, 1, 4, 7);
		GameState.SetWonRoom(1, 0, 9, 5);
		string level = string.Join(",", Enumerable.Repeat("00", 10));
		// Traced format: area 0 room 0 won with 33 is "133", area 1 room 4 won with 7 is "17", and
		// unplayed rooms are "00". World 0's four areas are joined by ';'. World 1's room 9 won
		// with 5 is stored under the second key, which holds a single area of ten rooms.
		Assert.Equal("133," + string.Join(",", Enumerable.Repeat("00", 9)) + ";00,00,00,00,17,00,00,00,00,00;" + level + ";" + level,
			PlayerPrefs.GetString(GameState.KEY_WORLD_1));
		Assert.Equal(string.Join(",", Enumerable.Repeat("00", 9)) + ",15", PlayerPrefs.GetString(GameState.KEY_WORLD_2));
		GameState.Reset();
		// Loading brings back each best time and unlocks the room after each won one, without
		// leaving a game event behind.
		Assert.True(GameState.LoadSavedGame());
		Assert.Equal(33, GameState.GetTimeLeft(0, 0, 0));
		Assert.Equal(7, GameState.GetTimeLeft(0, 1, 4));
		Assert.Equal(5, GameState.GetTimeLeft(1, 0, 9));
		Assert.True(GameState.IsRoomUnLocked(0, 1, 5));
		Assert.Equal(GameEvent.NONE, GameState.LastEvent);
	}

	[Fact]
	public void AWonRoomUnlocksTheNextTheLastRoomTheNextAreaAndTheDemoStopsAtItsLastRoom() {
		Program.Start(null, Scenes.First);
		Menu("LangEN");
		Assert.False(GameState.IsRoomUnLocked(0, 0, 1));
		GameState.SetWonRoom(0, 0, 0, 10);
		// A later, lower time does not replace the best, so 10 stays after the win with 5.
		GameState.SetWonRoom(0, 0, 0, 5);
		Assert.True(GameState.IsRoomUnLocked(0, 0, 1));
		Assert.Equal(10, GameState.GetTimeLeft(0, 0, 0));
		Assert.False(GameState.IsLevelEnabled(0, 1));
		// Winning the last room, index 9, raises the first-time level win, enables the next area
		// and unlocks that area's first room.
		GameState.SetWonRoom(0, 0, 9, 10);
		Assert.Equal(GameEvent.WON_A_LEVEL_FOR_FIRST_TIME, GameState.LastEvent);
		Assert.True(GameState.IsLevelEnabled(0, 1));
		Assert.True(GameState.IsRoomUnLocked(0, 1, 0));
		// Room names count from 1 and indexes from 0, so index DEMOVERSION_LAST_LVL is the last
		// demo room. The room after it stays locked until BuyFullVersion.
		GameState.SetWonRoom(0, 0, ConfigParams.DEMOVERSION_LAST_LVL, 10);
		Assert.False(GameState.IsRoomUnLocked(0, 0, ConfigParams.DEMOVERSION_LAST_LVL + 1));
		BuyFullVersion();
		Assert.True(GameState.IsRoomUnLocked(0, 0, ConfigParams.DEMOVERSION_LAST_LVL + 1));
	}
}
