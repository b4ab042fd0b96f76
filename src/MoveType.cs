/*
 * Movement kinds: IDLE = 0, then walking over a plane, stepping up and stepping down.
 */
using UnityEngine;

public enum MoveType : int {
	IDLE=0,
	WALK_OVER_PLANE,
	STEP_UP,
	STEP_DOWN
}
