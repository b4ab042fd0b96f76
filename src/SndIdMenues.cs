// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Menu sound ids; SoundListMenues casts each one to int in its table, for example SND_LEVEL_SELECT
/// = 10.
/// </summary>
public enum SndIdMenues : int {
	SND_BUTTON_CLICK=0,
	SND_BUTTON_ERROR,
	SND_BEEP,
	SND_ESCAPE,
	SND_RUNNING,
	SND_ENGINE,
	SND_UNLOCK_LEVEL,
	SND_LEVEL1_INTRO,
	SND_LASER_BLAST,
	SND_SPACE_SHIP,
	SND_LEVEL_SELECT
}
