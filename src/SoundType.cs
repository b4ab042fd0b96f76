/*
 * Sound id names: ButtonClick and BadInput of the game table (rooms), UIClick of the menus table.
 */
using UnityEngine;

public class SoundType {
	public const int ButtonClick = (int)SndIdGame.SND_BUTTON_CLICK;
	public const int UIClick = (int)SndIdMenues.SND_BUTTON_CLICK;
	public const int BadInput = (int)SndIdGame.SND_ERROR;
}
