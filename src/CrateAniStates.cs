/*
 * Enums for crate state, crate kind, and a relative position in which NONE is 0.
 */
using UnityEngine;

public enum CrateState {
	NORMAL,
	JAMMED,
	SELECTED,
	ONPLATE,
	ONPLATE_SELECTED
}

public enum CrateType {
	NORMAL,
	BUDDY_BOX,
	GRAY_BOX,
	CRUNCH_BOX
}

public enum RelativePos : int {
	NONE=0,
	N=1,
	S=2,
	W=3,
	E=4
}
