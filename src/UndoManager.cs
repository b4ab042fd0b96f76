/*
 * Keeps a static stack of snapshots, each holding the player position plus the position and active
 * flag of every Crate found, and restores the latest one on undo. Push records a snapshot; Pop
 * puts the player and crates back, clears the tile selection, notifies ObjectiveManager and starts
 * a countdown that Update finishes by rebuilding the tile collision map. The undoing flag stays
 * set until that rebuild. All state is static, so Start resets it for each scene.
 */
using UnityEngine;
using System.Collections;

// time to update floor tiles collisions after pressing UNDO button
// (several cycles in order to make sure that all the crates were set
//  into their places)
public class UndoManager : MonoBehaviour
{
	const float				CRATE_HEIGHT 	= 40f;
	private static Stack 	_undoList = new Stack();	//<UndoAction>
	/// <summary>
	/// -1 means no rebuild is pending; Pop sets 5, so the fifth Update after it reaches 0, rebuilds
	/// the collision map and clears undoing.
	/// </summary>
	static int				rebuildOnNextUpdateNum = -1;
	static bool				undoing = false;
	static bool				pendingUndo = false;
	static bool				enableState = true;
	
	void Start()
	{
		_undoList.Clear();
		rebuildOnNextUpdateNum = -1;
		undoing = false;
		pendingUndo = false;
		enableState = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (rebuildOnNextUpdateNum != -1) {
			rebuildOnNextUpdateNum--;
			if (rebuildOnNextUpdateNum == 0) {
				TileManager.UpdateCollisionMap ();
				rebuildOnNextUpdateNum = -1;
				undoing = false;
			}
		}
	}
	
	public static void Push (Vector3 playerPos)
	{
		UndoAction ua = new UndoAction ();	
		ua.playerPos = playerPos;
		Object[] crateObjects = Object.FindObjectsOfType (typeof(Crate));
		ua.crates = new CrateInfo[crateObjects.Length];
		for (int idx = 0; idx < ua.crates.Length; idx++) {
			Crate crate = crateObjects [idx] as Crate;
			ua.crates [idx] = new CrateInfo (crate, crate.gameObject.active);
		}
		Push (ua);
	}
	
	public static void Push (UndoAction ua)
	{
		_undoList.Push (ua);
	}

	public static void Pop ()
	{
		// An empty stack also drops a deferred request, so undoing is not left set by
		// UndoWhenPossible.
		if (_undoList.Count == 0) {
			undoing = false;
			pendingUndo = false;
			return;
		}
		undoing = true;

		// get undo action
		UndoAction ua = _undoList.Pop () as UndoAction;

		// put player at its place
		GameObject playerObj = GameObject.FindGameObjectWithTag ("Player");
		playerObj.transform.position = ua.playerPos;
	
		// stop player's motion and make it breath
		PlayerMover playerMover = playerObj.GetComponent(typeof(PlayerMover)) as PlayerMover;
		playerMover.GoBreath();
	
		// set the state of all the crates
		for (int idx = 0; idx < ua.crates.Length; idx++) {
			if (ua.crates [idx].crate.gameObject.active != ua.crates [idx].isActive) {
				ua.crates [idx].crate.gameObject.active = ua.crates [idx].isActive;
			}
			ua.crates [idx].crate.transform.position = ua.crates [idx].cratePos;
			ua.crates [idx].crate.UpdatePos ();
			ua.crates [idx].crate.Select (false);
		}
		// take the crates from the tiles
		TileManager.ClearSelection ();
	
		// we should recalculate JAMMED and ON_PLATE status of crates and
		// colliders of tiles
		rebuildOnNextUpdateNum = 5;
		ObjectiveManager.UndoPerformed ();
	}

	public static bool HasUndo ()
	{
		return (_undoList.Count > 0);
	}
	
	public static bool IsUndoing ()
	{
		return undoing;
	}
	
	public static void UndoWhenPossible ()
	{
		// undoing is set at once so IsUndoing reports true and the button stays disabled until
		// UndoIfPending runs Pop.
		undoing = true;
		pendingUndo = true;
	}
	
	public static void UndoIfPending ()
	{
		if (pendingUndo) {
			pendingUndo = false;
			Pop ();
		}
	}
	
	public static void SetEnableState (bool val)
	{
		enableState = val;
	}
	
	public static bool GetEnableState ()
	{
		return enableState;
	}
}
