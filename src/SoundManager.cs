/*
 * Plays the current scene's sound table (SoundList): effects on free AudioSources, the music on
 * one channel that a new PlayMusic replaces. The sources sit on an object kept across scene loads,
 * whose Update keeps their volumes on ConfigParams and runs the music fade. Ids are positions in
 * the table; -1 or an id the table lacks plays nothing and gives -1.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SoundManager {
	
	public const int CLICK = (int)SndIdMenues.SND_BUTTON_CLICK;
	
	public const int AUDIO_FOOTSTEPS = (int)SndIdLevelWin.SND_FOOTSTEPS;
	public const int AUDIO_WAGON_WHEELS = (int)SndIdLevelWin.SND_WAGON_WHEELS;
	public const int AUDIO_BELL = (int)SndIdLevelWin.SND_BELL;
	public const int AUDIO_WON_EVENT = (int)SndIdLevelWin.SND_WON_EVENT;
	public const int AUDIO_CALMING_SFX_2 = (int)SndIdLevelWin.SND_CALMING_SFX_2;
	public const int AUDIO_MUSIC_GAMEOVER = (int)SndIdLevelWin.SND_MUSIC_GAMEOVER;
	public const int AUDIO_MUSIC_AFTERGAME = (int)SndIdLevelWin.SND_MUSIC_AFTERGAME;
	
	public static class SoundID {
		public const int BUTTON_CLICK = (int)SndIdMenues.SND_BUTTON_CLICK;
		public const int WRONGE = (int)SndIdMenues.SND_BUTTON_ERROR;
	}
	
	public static class GameSounds {
		public const int MENU_BUTTON = (int)SndIdFinalScreen.SND_BUTTON_CLICK;
	}
	
	public static class GameMusics {
		public const int DEMO_END = (int)SndIdFinalScreen.SND_WIN_THEME;
	}
	
	class Channel {
		public AudioSource src;
		public SoundProp snd;
		public int handle;
		public bool background;
	}
	
	class Updater : MonoBehaviour {
		void Update() {
			UpdateSources();
		}
	}
	
	static GameObject root;
	static List<Channel> channels = new List<Channel>();
	static Channel music;
	static FadeAudioSource fade;
	static int lastHandle;
	
	// Makes the kept object again when there is none yet or a reset of the engine destroyed it.
	static void Init() {
		if (root != null) return;
		root = new GameObject("SoundManager");
		Object.DontDestroyOnLoad(root);
		root.AddComponent<Updater>();
		channels.Clear();
		fade = null;
		music = NewChannel();
	}
	
	static Channel NewChannel() {
		GameObject go = new GameObject("SoundChannel");
		go.transform.parent = root.transform;
		Channel ch = new Channel();
		ch.src = go.AddComponent<AudioSource>();
		return ch;
	}
	
	static SoundProp GetSound(int id) {
		SoundList list = SoundList.current;
		if (list == null || id < 0 || id >= list.table.Length) return null;
		return list.table[id];
	}
	
	static void SetVolume(Channel ch) {
		float vol;
		if (ch == music) {
			vol = ConfigParams.useGameMusic ? ConfigParams.musicVolume : 0f;
		} else {
			vol = ch.background ? ConfigParams.backgroundVolume : ConfigParams.fxVolume;
		}
		ch.src.volume = ch.snd.volume / 100f * vol * ConfigParams.masterVolume;
	}
	
	static void Play(Channel ch, SoundProp snd) {
		ch.snd = snd;
		ch.src.clip = snd.audioClip;
		ch.src.loop = snd.loop;
		SetVolume(ch);
		ch.src.Play();
	}
	
	static int Play(int id, bool background, Vector3 pos) {
		Init();
		SoundProp snd = GetSound(id);
		if (snd == null) return -1;
		Channel ch = channels.Find(c => !c.src.isPlaying);
		if (ch == null) {
			ch = NewChannel();
			channels.Add(ch);
		}
		ch.handle = ++lastHandle;
		ch.background = background;
		ch.src.transform.position = pos;
		Play(ch, snd);
		return ch.handle;
	}
	
	public static int PlaySound(int id) {
		return Play(id, false, Vector3.zero);
	}
	
	public static int PlaySound(Vector3 pos, int id) {
		return Play(id, true, pos);
	}
	
	public static void StopSound(int handle) {
		Init();
		foreach (Channel ch in channels) {
			if (ch.handle == handle) ch.src.Stop();
		}
	}
	
	public static void PlayMusic(int id) {
		Init();
		SoundProp snd = GetSound(id);
		if (snd == null || !ConfigParams.useGameMusic) return;
		Play(music, snd);
	}
	
	public static void StopMusic() {
		Init();
		music.src.Stop();
	}
	
	public static void StopAll() {
		Init();
		foreach (Channel ch in channels) ch.src.Stop();
		music.src.Stop();
	}
	
	public static bool IsPlayingMusic() {
		Init();
		return music.src.isPlaying;
	}
	
	/// <summary>
	/// Lowers the music to silence over the given seconds, stops it, then calls done; done comes
	/// after the same time when no music plays.
	/// </summary>
	public static void FadeOutMusic(float seconds, SoundManagerCallback done) {
		Init();
		fade = new FadeAudioSource();
		fade.audioSrc = music.src;
		fade.initialVolume = music.src.volume;
		fade.targetVolume = 0f;
		fade.fadeInSecs = seconds;
		fade.initialTime = Time.time;
		fade.accumTime = 0f;
		fade.fnCb = done;
	}
	
	// The options screens and the HUD change the volumes without telling, so they are set each frame.
	static void UpdateSources() {
		foreach (Channel ch in channels) {
			if (ch.src.isPlaying) SetVolume(ch);
		}
		if (fade == null) {
			if (music.src.isPlaying) SetVolume(music);
			return;
		}
		FadeAudioSource f = fade;
		f.accumTime += Time.deltaTime;
		f.audioSrc.volume = Mathf.Lerp(f.initialVolume, f.targetVolume, f.accumTime / f.fadeInSecs);
		if (f.accumTime < f.fadeInSecs) return;
		f.audioSrc.Stop();
		fade = null;
		f.fnCb();
	}
}
