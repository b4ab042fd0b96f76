using System;
using UnityEngine;

/// <summary>
/// Walks the player to the tapped tile, or the tile under a tapped crate, and returns to DEFAULT
/// when it arrives or the path fails.
/// </summary>
public class StateWalk : IState {

	InputStateManager _sm;
	private Vector3 _mousePosAtMouseDown;
	private CameraLimits camLim;
		
	public StateWalk (StateManager sm)
	{
		_sm = sm as InputStateManager;
	}
	
	/// <summary>
	/// The pick runs on Enter, using the release that caused the switch; if nothing is hit the
	/// state stays WALK until a new press.
	/// </summary>
	public void Enter ()
	{			
		camLim = Camera.mainCamera.GetComponent(typeof(CameraLimits)) as CameraLimits;
		
		RaycastHit hit;
		
		if (_sm.IsPicking((1 << 20) | (1 << 22), out hit)) {
			
			Tile ts = hit.collider.GetComponent<Tile>();
			
			
			if (ts == null) {
				// ts is null, must be a crate on the floor...
				Crate crate = hit.collider.GetComponent<Crate>();
				if (crate == null) {
					_sm.SetState(InputState2.DEFAULT);
					return;
				}
				ts = TileManager.GetTileAt(crate.row, crate.col);
			}
			
			// Get walking positions to there..
			if (ts == null) {
				Debug.Log("ts is null. There is an error in the crate placement.");	
				_sm.SetState(InputState2.DEFAULT);
				return;
			}
			
			int playerRow;
			int playerCol;
			TileManager.GetRowColAtWorldPos(_sm.playerMover.transform.position, out playerRow, out playerCol);
			// If the tile points to the player, skip...
			if (ts.row == playerRow && ts.col == playerCol) {
				_sm.SetState(InputState2.DEFAULT);
			}
			else {
			
				TileManager.TracePathS(ts.gameObject.transform.position);

				// A null path means the tile can't be reached; it gets an error mark.
				Vector3[] pathToGo = TileManager.WalkToSelectedTile();
				if (pathToGo != null) {
				
					// Select target	
					ts.SetTarget();
										
					_sm.playerMover.MoveTo(pathToGo, new EventNotification(playerReachGoalNotify));
					
				}
				else {
					// Error
					ts.SetTargetError();
					_sm.SetState(InputState2.DEFAULT);
				}
			}
		}
	}
	
	public void Leave ()
	{ // Nothing to do
	}
	
	public void OnGUI ()
	{ // Nothing to do
	}

	public void FixedUpdate ()
	{ // Nothing to do
	}
	
    public void Update ()
	{
		// Ignore clicks on settings screen
		if (HUDManager.IsSettingsOpened())
			return;
		
		if (HUDTexts.IsOpened())
			return;

		if (ObjectiveManager.ShouldFreezePlayer())
			return;
		
		if (MsgBoxObjective.IsOpened)
			return;
		
		if (UndoManager.IsUndoing())
			return;
		
		// Constant lookat at
		_sm.camLimits.LookAtPlayer();

		// Check input in state
		if (Input.GetMouseButtonDown(0)) {
			
			// A press during the walk cancels it; the press position is not saved in that case.
			if (_sm.GetState() == InputState2.WALK) {
				// User clicked before performing the movement.
				// Cancel it
				_sm.CancelWalk();
				
				return;
			}
			
			// save initial x
			_mousePosAtMouseDown = GameInput.MousePosition;
		}
	}

	/// <summary>
	/// Arrival clears the highlight and gives control back to the default state.
	/// </summary>
	private void playerReachGoalNotify (System.Object sender)
	{
		TileManager.ClearSelection();
		
		_sm.SetState(InputState2.DEFAULT);
	}

}
