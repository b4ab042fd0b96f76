/*
 * Writes one-line room files into a fresh temp folder, which the constructor points
 * Scenes.RoomsFolder at and Dispose restores and deletes. Saved writes a prefs file with progress
 * up to a chosen area. WinRoom wins a room with the C key and takes Next. Together these let the
 * tests reach the events that come after a win: an area's cutscene, the challenges' win screens
 * and the share prompt. Results are read from Engine.LoadedScenes, the drawn GUI records and
 * SolnoLio's achievements.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

// The flow's win jobs: an area's last room won, the challenges, the web build's share prompt.
public class FlowWinTests : IDisposable {
	/// <summary>
	/// The GUID makes the folder unique to each test instance, so no two runs share room files.
	/// </summary>
	readonly string _folder = Path.Combine(Path.GetTempPath(), "flow-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Read at construction so that Dispose can put the shared global folder back for later tests.
	/// </summary>
	readonly string _oldFolder = Scenes.RoomsFolder;

	public FlowWinTests() {
		GameRun.Reset();
		Directory.CreateDirectory(_folder);
		Scenes.RoomsFolder = _folder;
	}

	public void Dispose() {
		Scenes.RoomsFolder = _oldFolder;
		Directory.Delete(_folder, true);
	}

	void Room(string name) { File.WriteAllText(Path.Combine(_folder, name + ".txt"), ">]e.[<\n"); }

	/// <summary>A prefs file with the first world's areas before the given one won, and that area's rooms
	/// but the last.</summary>
	string Saved(int area) {
		string[] areas = new string[4];
		// Area 1 wins rooms 0 to 8 of the first area and leaves everything else as "00". Area 4
		// wins areas 0 to 2 whole plus area 3's first nine rooms. Area 5 wins all four areas. Won
		// entries use "1100": the won flag 1 followed by a time, in the saved-game form.
		for (int i = 0; i < 4; i++)
			areas[i] = string.Join(",", Enumerable.Range(0, 10).Select(r => i < area - 1 || (i == area - 1 && r < 9) ? "1100" : "00"));
		string file = Path.Combine(_folder, "prefs.txt");
		// One tab-separated line: the "s" string type tag, the world key, then the four areas
		// joined by ';'.
		File.WriteAllText(file, "s\t" + GameState.KEY_WORLD_1 + "\t" + string.Join(";", areas) + "\n");
		return file;
	}

	static bool Shows(string text) { return GUI.Drawn.Any(r => r.text == text); }

	/// <summary>Plays the room's intro, finishes it with the desktop cheat key and takes Next in the
	/// room-cleared box.</summary>
	static void WinRoom(string name) {
		Until(() => Loaded() == name, 600);
		Assert.Equal(name, Loaded());
		Program.Frames(300);
		Program.Key(KeyCode.C);
		Until(MsgBoxRoomCleared.IsOpened, 600);
		Program.Frames(60);
		// The last plain button drawn is taken to be the cleared box's Next.
		GUIRecord next = GUI.Drawn.FindLast(r => r.kind == "Button" && r.style == "button");
		Program.Click(next.rect.x + next.rect.width / 2, next.rect.y + next.rect.height / 2);
	}

	[Theory]
	[InlineData(1024, 768, 1, true)]
	[InlineData(480, 320, 1, true)]
	[InlineData(480, 320, 4, true)]
	[InlineData(1024, 768, 4, true)]
	[InlineData(1024, 768, 1, false)]
	public void WinningAnAreasLastRoomPlaysTheCutsceneAndUnlocksTheNextArea(int width, int height, int area, bool dialogues) {
		Screen.width = width; Screen.height = height;
		string room = "Level" + area + "-10";
		Room(room);
		BuyFullVersion();
		// Counts the scenes loaded before Start, so that Skip(bought) leaves only this run's
		// scenes.
		int bought = Engine.LoadedScenes.Count;
		Program.Start(Saved(area), room);
		ConfigParams.gameDialogues = dialogues;
		WinRoom(room);
		bool banner = false;
		// Areas 1 to 3 return to the level select; the fourth returns to the main menu.
		string back = area < 4 ? ConfigParams.SceneLevelSelect : ConfigParams.SceneMainMenu;
		// The completion banner may show for only some frames, so it is OR-ed in on every check.
		// Any OK prompt is tapped so the flow can continue.
		Until(() => { banner |= Shows("Story mode completed!"); if (Shows("OK")) Tap("OK"); return Loaded() == back; }, 5000);
		Program.Frames(5);
		Assert.Equal(new[] { room, ConfigParams.SceneLevelWin, back }, Engine.LoadedScenes.Skip(bought));
		Assert.Equal(area == 4, banner);
		if (area < 4) Assert.True(GameState.IsLevelEnabled(0, area));
		Assert.True(SolnoLio.HasAchievement("ACH0" + area + "_RD"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData("Buddy Box challenge", 5, "SceneBuddyBoxWin", "ACH05_RD")]
	[InlineData("Maya challenge", 6, "SceneTempleWin", "ACH06_RD")]
	public void AChallengeOpensOnceUnlockedPlaysItsRoomsAndEndsInItsWinScreen(string item, int world, string win, string achievement) {
		for (int r = 1; r <= 10; r++) Room("Level" + world + "-" + r);
		// Saved(5) wins every area of the first world before the menus are walked to the
		// challenge.
		Program.Start(Saved(5), Scenes.First);
		Menu("LangEN");
		BuyFullVersion();
		foreach (string menu in new[] { "Play", item, "New game" }) { Tap(menu); Program.Frames(80); }
		for (int r = 1; r <= 10; r++) WinRoom("Level" + world + "-" + r);
		Until(() => Loaded() == win, 1000);
		Program.Frames(3);
		Assert.Equal(win, Loaded());
		Assert.True(SolnoLio.HasAchievement(achievement));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithTheFlagOnWinningRoomFiveOffersToPublishThenTheNextRoomFollows() {
		ConfigParams.FACEBOOK = true;
		Room("Level1-5");
		Room("Level1-6");
		Program.Start(null, "Level1-5");
		WinRoom("Level1-5");
		Until(() => Shows("Publish"), 1000);
		Assert.True(Shows("Skip"));
		Tap("Publish");
		// Publish is recorded as an external page call that starts with fbpublish(.
		Assert.Contains(Application.ExternalCalls, c => c.StartsWith("fbpublish("));
		Program.Frames(1);
		Assert.True(Shows("Publishing"));
		Tap("OK");
		Until(() => Loaded() == "Level1-6", 600);
		Assert.Equal("Level1-6", Loaded());
		Assert.Empty(Engine.Errors);
	}
}
