/*
 * Input modes; UndoManagerGUI disables undo in WALK and SELECT_CRATE.
 */
using UnityEngine;

public enum InputState2 {
	DEFAULT,
	WALK,
	SELECT_CRATE,
	MOVE_CAMERA
}
