// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Final screen sound ids, from SND_BUTTON_CLICK = 0 to SND_WIN_THEME = 2.
/// </summary>
public enum SndIdFinalScreen : int {
	SND_BUTTON_CLICK=0,
	SND_BUTTON_ERROR,
	SND_WIN_THEME
}
