// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Credits sound ids: SND_BUTTON_CLICK is 0 and SND_MUSIC is 1.
/// </summary>
public enum SndIdCredits : int {
	SND_BUTTON_CLICK=0,
	SND_MUSIC
}
