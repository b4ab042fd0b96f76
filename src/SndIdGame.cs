// this file is to be refreshed if some music or sounds are added/deleted/modified on SoundList prefab.
using UnityEngine;

/// <summary>
/// Gameplay sound ids numbered implicitly from SND_DOOR_OPEN = 0 to SND_TORCH = 32, so inserting
/// an entry shifts every later value.
/// </summary>
public enum SndIdGame : int {
	SND_DOOR_OPEN=0,
	SND_DOOR_CLOSE,
	SND_STEP_1,
	SND_STEP_2,
	SND_STEP_3,
	SND_STEP_4,
	SND_JUMP_1,
	SND_JUMP_2,
	SND_DRAG_1,
	SND_DRAG_2,
	SND_DRAG_3,
	SND_UNLOCK,
	SND_ERROR,
	SND_ENDLEVEL_DOOR_MOVING,
	SND_ENDLEVEL_DOOR_CLAMP,
	SND_BOX_LAND,
	SND_PLATE_OFF,
	SND_PLATE_ON,
	/// <summary>
	/// SND_BUTTON_CLICK is 18 here but 0 in the menu enums, so an id means something only within
	/// its own enum.
	/// </summary>
	SND_BUTTON_CLICK,
	SND_HOSPITAL_SND_1,
	SND_HOSPITAL_SND_2,
	SND_MANSION_SND_1,
	SND_MANSION_SND_2,
	SND_PRISON_SND_1,
	SND_PRISON_SND_2,
	SND_TESLA_SND_1,
	SND_TESLA_SND_2,
	SND_FCC_SND_1,
	SND_FCC_SND_2,
	SND_SCRATCH,
	SND_SNORE,
	SND_CRUNCH,
	SND_TORCH
}
