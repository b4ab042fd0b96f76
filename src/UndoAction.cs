/*
 * One undo step: player position plus every recorded crate's state.
 */
using UnityEngine;

public class UndoAction {
	public Vector3 playerPos;
	public CrateInfo[] crates;
}
