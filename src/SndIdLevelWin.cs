// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Area complete sound ids, from SND_BUTTON_CLICK = 0 to SND_MUSIC_AFTERGAME = 7.
/// </summary>
public enum SndIdLevelWin : int {
	SND_BUTTON_CLICK=0,
	SND_FOOTSTEPS,
	SND_WAGON_WHEELS,
	SND_BELL,
	SND_WON_EVENT,
	SND_CALMING_SFX_2,
	SND_MUSIC_GAMEOVER,
	SND_MUSIC_AFTERGAME
}
