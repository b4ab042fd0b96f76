/*
 * Sound id names of the game table (rooms): Sound holds ints, SOUND is cast to int by its users.
 * Both sit in this file, as their names differ only in case.
 */
using UnityEngine;

public class Sound {
	public const int CRATE_ON_PLATE = (int)SndIdGame.SND_PLATE_ON;
	public const int CRATE_LEAVING_PLATE = (int)SndIdGame.SND_PLATE_OFF;
	public const int CRATE_CRUNCH = (int)SndIdGame.SND_CRUNCH;
}

public enum SOUND : int {
	PUSH = (int)SndIdGame.SND_DRAG_1,
	CRATE_FALL = (int)SndIdGame.SND_BOX_LAND
}
