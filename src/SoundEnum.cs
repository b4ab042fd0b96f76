/*
 * Sound id names: MENU_OK of the game table (rooms), MENU_SELECT of the menus table (extras).
 */
using UnityEngine;

public class SoundEnum {
	public const int MENU_OK = (int)SndIdGame.SND_BUTTON_CLICK;
	public const int MENU_SELECT = (int)SndIdMenues.SND_BUTTON_CLICK;
}
