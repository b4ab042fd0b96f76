/*
 * Sound category, SND_FX = 0 or SND_MUSIC = 1, passed to some SoundProp entries.
 */
using UnityEngine;

public enum SndType : int {
	SND_FX=0,
	SND_MUSIC
}

/// <summary>
/// Level select sound names, cast to int by their users, at the positions of the menus table. It
/// sits in this file as its name differs from SndType only in case.
/// </summary>
public enum sndType : int {
	SND_MENU_CLICK = (int)SndIdMenues.SND_BUTTON_CLICK,
	SND_MENU_ERROR = (int)SndIdMenues.SND_BUTTON_ERROR,
	SND_MENU_UNLOCK = (int)SndIdMenues.SND_BEEP,
	SND_MENU_UNLOCK_LVL = (int)SndIdMenues.SND_UNLOCK_LEVEL,
	SND_MUS_MENU_SEL = (int)SndIdMenues.SND_LEVEL1_INTRO
}
