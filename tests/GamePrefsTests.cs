/*
 * Checks that GamePrefs.SavePrefs and LoadPrefs carry the four volumes and the timed mode through
 * a PlayerPrefs file. It also checks that LoadPrefs falls back to full music and timed mode when
 * nothing is stored. The last test goes through the options scene twice on one prefs file and
 * reads the toggle textures.
 */
using UnityEngine;
using Xunit;

public class GamePrefsTests {
	public GamePrefsTests() { Engine.Reset(); }

	[Fact]
	public void SavedVolumesAndTimedModeComeBack() {
		ConfigParams.masterVolume = 0.5f; ConfigParams.fxVolume = 0.25f;
		ConfigParams.musicVolume = 0f; ConfigParams.backgroundVolume = 0.75f;
		GameMode.PuzzleTimed = false;
		string file = System.IO.Path.GetTempFileName();
		// Engine.Reset between saving and loading clears what is held in memory, so pointing at
		// the same file again proves the values were written there.
		PlayerPrefs.UseFile(file);
		GamePrefs.SavePrefs();
		Engine.Reset();
		PlayerPrefs.UseFile(file);
		// Every value is set to something else first, so a load that does nothing fails.
		ConfigParams.masterVolume = ConfigParams.fxVolume = ConfigParams.musicVolume = ConfigParams.backgroundVolume = 1f;
		GameMode.PuzzleTimed = true;
		GamePrefs.LoadPrefs();
		Assert.Equal(0.5f, ConfigParams.masterVolume);
		Assert.Equal(0.25f, ConfigParams.fxVolume);
		Assert.Equal(0f, ConfigParams.musicVolume);
		Assert.Equal(0.75f, ConfigParams.backgroundVolume);
		Assert.False(GameMode.PuzzleTimed);
	}

	[Fact]
	public void NothingSavedGivesTheDefaults() {
		ConfigParams.musicVolume = 0.1f;
		GameMode.PuzzleTimed = false;
		GamePrefs.LoadPrefs();
		Assert.Equal(1f, ConfigParams.musicVolume);
		Assert.True(GameMode.PuzzleTimed);
	}

	[Fact]
	public void TheGameSpeedAndDialoguesSetInTheOptionsComeBackAtTheNextRun() {
		string prefs = System.IO.Path.GetTempFileName();
		// Each call resets the game and starts again at the first scene with the same prefs file,
		// like a new run, then opens Options.
		System.Action options = () => {
			GameRun.Reset();
			Screen.width = 480; Screen.height = 320;
			Program.Start(prefs, Scenes.First);
			GameRun.Menu("LangEN");
			GameRun.Open("Options");
		};
		options();
		GameRun.Tap("texSpeedNormal");
		GameRun.Tap("texNoDialoguesOff");
		options();
		Assert.Contains(GUI.Drawn, r => r.texture == "texSpeedNormalOn");
		Assert.Contains(GUI.Drawn, r => r.texture == "texNoDialoguesOn");
	}
}
