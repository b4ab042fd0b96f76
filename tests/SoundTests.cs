/*
 * Exercises SoundManager's music and sound playback against the engine without the full game
 * reset. The constructor resets only the engine and the volume settings. It also installs a scene
 * loader that builds each scene's sound list on an object tagged for SoundManager to find. Tests
 * locate clips by name among all AudioSources and advance time one engine frame at a time.
 */
using UnityEngine;
using Xunit;

public class SoundTests {
	public SoundTests() {
		Engine.Reset();
		ConfigParams.masterVolume = ConfigParams.fxVolume = ConfigParams.musicVolume = ConfigParams.backgroundVolume = 1f;
		ConfigParams.useGameMusic = true;
		// Each scene holds its sound table on the object tagged "SoundList".
		Engine.SceneLoader = name => {
			GameObject go = new GameObject("SoundList");
			go.tag = "SoundList";
			// Two scenes get their own list, and every other scene name falls back to the menus
			// list, so any scene has a sound table.
			if (name == "SceneMenuHD") go.AddComponent<SoundListMainMenu>();
			else if (name == "SceneWinLevelHD") go.AddComponent<SoundListLevelWin>();
			else go.AddComponent<SoundListMenues>();
		};
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	/// <summary>
	/// Returns the first AudioSource whose clip has the given name, or null if none does.
	/// </summary>
	static AudioSource Source(string clip) {
		foreach (AudioSource s in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)))
			if (s.clip != null && s.clip.name == clip) return s;
		return null;
	}

	[Fact]
	public void MusicKeepsPlayingAcrossASceneLoad() {
		Engine.LoadNow("SceneMenuHD");
		Engine.Frame();
		SoundManager.PlayMusic(SoundList.SND_MAIN_SCREEN_MUSIC);
		// The load takes effect on the next frame, so one Frame runs before the level name is
		// checked.
		Application.LoadLevel("SceneOptionsHD");
		Engine.Frame();
		Assert.Equal("SceneOptionsHD", Application.loadedLevelName);
		Assert.True(SoundManager.IsPlayingMusic());
		Assert.True(Source("MainThemeSt").isPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FadeOutMusicCallsBackAfterTheFadeAlsoWithNoMusic() {
		Engine.LoadNow("SceneMenuHD");
		Engine.Frame();
		SoundManager.PlayMusic(SoundList.SND_MAIN_SCREEN_MUSIC);
		int calls = 0;
		// The callback counts its calls and loads another scene, so the test can check that the
		// fade ended in a scene change.
		SoundManager.FadeOutMusic(0.5f, () => { calls++; Application.LoadLevel("SceneOptionsHD"); });
		// At 20 frames the fade is under way: the callback has not run and the volume lies between
		// full and silent. Ten more frames end it.
		Frames(20);
		Assert.Equal(0, calls);
		Assert.True(SoundManager.IsPlayingMusic());
		Assert.InRange(Source("MainThemeSt").volume, 0.01f, 0.99f);
		Frames(10);
		Assert.Equal(1, calls);
		Assert.False(SoundManager.IsPlayingMusic());
		Assert.Equal("SceneOptionsHD", Application.loadedLevelName);

		// With no music playing now, the callback still waits out the same span instead of firing
		// at once.
		SoundManager.FadeOutMusic(0.5f, () => calls++);
		Frames(20);
		Assert.Equal(1, calls);
		Frames(10);
		Assert.Equal(2, calls);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoopingSoundPlaysUntilStopSound() {
		Engine.LoadNow("SceneWinLevelHD");
		Engine.Frame();
		int handle = SoundManager.PlaySound(SoundManager.AUDIO_FOOTSTEPS);
		SoundManager.PlaySound(SoundManager.AUDIO_BELL);
		AudioSource steps = Source("Footsteps");
		// Runs ten frames past the clip's length, so only a looping clip can still be playing, and
		// the bell has ended.
		Frames((int)(steps.clip.length / Time.Step) + 10);
		Assert.True(steps.isPlaying);
		Assert.False(Source("Bell").isPlaying);
		// StopSound takes the handle PlaySound returned and stops the source with no frame in
		// between.
		SoundManager.StopSound(handle);
		Assert.False(steps.isPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicVolumeZeroSilencesPlayingMusicNextFrame() {
		Engine.LoadNow("SceneMenuHD");
		Engine.Frame();
		SoundManager.PlayMusic(SoundList.SND_MAIN_SCREEN_MUSIC);
		AudioSource music = Source("MainThemeSt");
		Assert.Equal(1f, music.volume);
		// The new volume reaches the already playing source on the next frame, which mutes it
		// without stopping it.
		ConfigParams.musicVolume = 0f;
		Engine.Frame();
		Assert.Equal(0f, music.volume);
		Assert.True(music.isPlaying);
		Assert.Empty(Engine.Errors);
	}
}
