/*
 * Sound id names of the main menu's table.
 */
using UnityEngine;

public class SFX {
	public const int CLICK = (int)SndIdMainMenu.SND_BUTTON_CLICK;
}
