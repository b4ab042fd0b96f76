/*
 * Objective kinds that an IObjective reports through GetObjType, including UNDO.
 */
using UnityEngine;

public enum ObjectiveType {
	MOVE_TO_POS,
	SELECT_CRATE,
	MOVE_CRATE,
	MOVE_CRATE_TO_DEST,
	EXIT_ROOM,
	COMPLETE_LEVEL,
	UNDO
}
