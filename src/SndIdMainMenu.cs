// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Main menu sound ids, SND_BUTTON_CLICK = 0 through SND_UNLOCK_LEVEL = 4.
/// </summary>
public enum SndIdMainMenu : int {
	SND_BUTTON_CLICK=0,
	SND_BUTTON_ERROR,
	SND_MAIN_THEME,
	SND_FLICKER,
	SND_UNLOCK_LEVEL
}
