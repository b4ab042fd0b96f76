using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new run of the game: the engine and the game's statics as at start, and what tests read of a frame.
static class GameRun {
	public static void Reset() {
		Engine.Reset();
		Screen.width = 1024; Screen.height = 768;
		typeof(Strings).GetField("table", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		foreach (Type t in new Type[] { typeof(SolnoLio), typeof(SolnoLioOF), typeof(SolnoLioGC), typeof(SolnoLioInApp), typeof(OpenFeintListener), typeof(IABAndroidManager), typeof(FacebookAPI) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType || typeof(System.Collections.ICollection).IsAssignableFrom(f.FieldType) ? Activator.CreateInstance(f.FieldType) : null);
		SolnoLio.Enable = true;
		IABAndroid.testPurchasePaid = false;
		ConfigParams.DEMOVERSION = true;
		ConfigParams.FACEBOOK = false;
		ConfigParams.language = "en";
		ConfigParams.gameDialogues = true;
		ConfigParams.gameSpeedNormal = false;
		ConfigParams.masterVolume = ConfigParams.fxVolume = ConfigParams.musicVolume = ConfigParams.backgroundVolume = 1f;
		ConfigParams.useGameMusic = true;
		GameMode.PuzzleTimed = true;
		GameState.Reset();
		GameState.unlockAchievement = string.Empty;
		NowPlaying.LastLoadedScene = string.Empty;
		NowPlaying.worldNum = NowPlaying.levelNum = NowPlaying.roomNum = 0;
		MsgBoxObjective.IsOpened = false;
		OccludedObjs.Clear();
	}

	public static string[] Labels() { return GUI.Drawn.Where(r => r.kind == "Label").Select(r => r.text).ToArray(); }
	public static string[] Textures() { return GUI.Drawn.Where(r => r.kind == "Texture").Select(r => r.texture).ToArray(); }
	public static void Tap(string what) { Assert.True(Program.Tap(what), "nothing drawn as " + what); }
	// Runs frames until done, at most the given number.
	public static void Until(Func<bool> done, int frames) { for (int i = 0; i < frames && !done(); i++) Engine.Frame(); }
	public static string Loaded() { return Engine.LoadedScenes.Last(); }

	// From the first scene, through the language flag, to the main menu past its splash.
	public static void Menu(string flag) {
		Program.Frames(2);
		Tap(flag);
		Program.Frames(5);
		Program.Click(Screen.width / 2, Screen.height / 2);
		Program.Frames(3);
	}

	// Taps a menu item and waits out its click delay and the music fade before the next scene.
	public static void Open(string item) { Tap(item); Program.Frames(100); }

	// Buys the full version as a user does: the billing stand-in set to pay (only test code does so),
	// then, from the main menu (a run not started yet is first walked there), the buy screen's purchase,
	// which reloads the menu. Fails the test if the purchase did not take.
	public static void BuyFullVersion() {
		IABAndroid.testPurchasePaid = true;
		if (Engine.LoadedScenes.Count == 0) { Program.Start(null, Scenes.First); Menu("LangEN"); }
		Tap("BuyFullVersion/WhatIsInFullVersion");
		Program.Frames(3);
		Tap("butBuyStyle");
		Program.Frames(5);
		Assert.False(ConfigParams.DEMOVERSION, "the purchase did not take");
	}

	// The in-room cheat: the four quarters of the screen twice; then the player walks out.
	public static void WinByCheat() {
		for (int i = 0; i < 8; i++) Program.Click(i % 2 == 0 ? 300 : 700, i % 4 < 2 ? 200 : 600);
		Until(MsgBoxRoomCleared.IsOpened, 2000);
		Program.Frames(60);
	}
}
