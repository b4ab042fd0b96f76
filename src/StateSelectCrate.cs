/*
 * Moves the selected crate one push toward a highlighted tile the user taps. A tap first works out
 * where the player must stand behind the crate; either the player walks there and
 * playerReachGoalNotify runs when it arrives, or, if already there, that method runs at once. It
 * sets the start and end points and duration of the push, sends the player straight along behind
 * the crate, and picks a flat or step-down sub-state. Update then slides the crate each frame,
 * plays a push sound on every tile crossed, and when the slide ends commits the new position and
 * returns to the default state.
 */
using System;
using UnityEngine;

public class StateSelectCrate : IState {
	private const int TILE_WIDTH = 50;
	private const int CRATE_WIDTH = 40;
	/// <summary>
	/// Used as the crate's height: it is added when stacking onto another crate and subtracted from
	/// the tile height to get the floor under a crate, and a drop of more than CRATE_HEIGHT-1 (39)
	/// counts as a step down.
	/// </summary>
	private const int CRATE_HEIGHT = 40;
	private const int CRATE_WIDTH_D2 = 24;

	/// <summary>
	/// DEFAULT waits for a tap, TRAVELLING waits for the player to reach the pushing spot, MOVING
	/// slides on a flat floor, and MOVING_STEP_DOWN slides and then drops.
	/// </summary>
	private enum SubState {
		DEFAULT,
		TRAVELLING,
		MOVING,
		MOVING_STEP_DOWN
	};
	
	private InputStateManager _sm;
	
	private int _movingToRow;
	private int _movingToCol;
    private Vector3 _movingFrom;
    private Vector3 _movingTo;
	private Vector3 _tilePosMovingTo;
	
	/// <summary>
	/// Time elapsed in the push; divided by _totalPushingTime it gives the lerp parameter t.
	/// </summary>
	private float _accumTime;
	private float _totalPushingTime;

    private SubState _subState;
	
    private Transform crate1Transf;
	
	private Quaternion quatFrom;
	private Quaternion quatTo;
	
	/// <summary>
	/// Last tile seen during the slide, so a push sound plays only when the tile changes; it starts
	/// out as the player's tile.
	/// </summary>
	private int _prevRow;
	private int _prevCol;
	
	private CameraLimits camLim;
	
	/// <summary>
	/// Tile height at the crate's starting cell minus CRATE_HEIGHT, compared with neighbouring tile
	/// heights in checkStepDown.
	/// </summary>
	private float floorHeightAtCrate;
	
	public StateSelectCrate (StateManager sm)
	{
		_sm = sm as InputStateManager;

	}
	
	public void Enter ()
	{
		_subState = SubState.DEFAULT;
		
		camLim = Camera.mainCamera.GetComponent(typeof(CameraLimits)) as CameraLimits;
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
	
	public void Update()
    {
		// Ignore clicks on settings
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
		
		if (CameraPinch.IsPinching())
			return;
		
		switch (_subState) {
		case SubState.DEFAULT:
			// Only a release counts as a tap, so the press that opened this state does not act
			// again.
			if (Input.GetMouseButtonUp(0)) {
				int row;
				int col;
				
				if (TileManager.GetRowColAtScreenPos(GameInput.MouseX,
														GameInput.MouseY,
														out row,
														out col) &&
					TileSelection.IsOnSelection(row, col)) {
					
					
					
					// Compute destination, assign it to movingTo in the axis the crate doesn't fit, keep it in the other axis
					RelativePos relPos = _sm.selectedCrate.GetTileRelativePos(row, col);
			
					Tile crateCurrTile = TileManager.GetTileAt(_sm.selectedCrate.row, _sm.selectedCrate.col);
					// The point on the far side of the crate from the tapped tile, where the
					// player must stand to push toward it.
					Vector3 worldPosToGo = TileManager.GetOppositePositionAt(relPos, crateCurrTile);
					
					// Tell the player to go to the other side of the box and start pushing.
					
					// Don't allow to move the player where it is.
					// First, check if the player is at the oposite point of the crate
					int playerRow;
					int playerCol;
					TileManager.GetRowColAtWorldPos(_sm.playerMover.transform.position, out playerRow, out playerCol);
					
					int targetRow;
					int targetCol;
					TileManager.GetRowColAtWorldPos(worldPosToGo, out targetRow, out targetCol);
					
					// The player walks there only when standing on some other tile; if no path is
					// found the selection is cancelled and an error mark is shown there.
					if (playerRow != targetRow || playerCol != targetCol) {
						// Make the player move to this point
						if (!TileManager.MovePlayerTo(worldPosToGo, new EventNotification(playerReachGoalNotify))) {
							// Forbid
							_sm.selectedCrate.Select(false);
							TileManager.ClearSelection();
							
							_sm.SetState(InputState2.DEFAULT);
							
							// Show error sign
							MarkManager.ShowErrorSelectionOn(worldPosToGo);
						}
						else {
	
							// Following, the PushCrateState is managed by an event notification receiver,
							// triggered when the player has reached the goal.
							_movingToRow = row;
							_movingToCol = col;
	
							TileManager.ClearSelection();
							
							Tile tse = TileManager.GetTileAt(row, col);
							tse.SetCrateDestinationPoint(true);
							
							// Nothing more happens until the walk's notification calls
							// playerReachGoalNotify.
							_subState = SubState.TRAVELLING;
						}
					}
					else {
						// Move the crate directly
						_movingToRow = row;
						_movingToCol = col;
	
						TileManager.ClearSelection();
						
						// The player is already in place, so the push starts right away without
						// waiting for a walk notification.
						Tile tse = TileManager.GetTileAt(row, col);
						tse.SetCrateDestinationPoint(true);
						
						// Do not wait a crate selection since the player is in the right position, just set the subState
						// to start the movement of the crate
						playerReachGoalNotify(this);
					}
				}
				else if (row == _sm.selectedCrate.row && col == _sm.selectedCrate.col) {
					// Tapping the crate's own cell drops the selection and hands over to walking,
					// which resolves a crate under the pointer to its tile.
					_sm.selectedCrate.Select(false);
					TileManager.ClearSelection();
					
					_sm.SetState(InputState2.WALK);
				}
				else { // stand alone or unselect all
					_sm.selectedCrate.Select(false);
					TileManager.ClearSelection();
					
					_sm.SetState(InputState2.DEFAULT);
				}
			}
			break;
		case SubState.TRAVELLING:
			// Look manually at player
			_sm.camLimits.LookAtPlayer();
			break;
		case SubState.MOVING:
			
			// Game piece movement
			_sm.camLimits.LookAtPlayer();
			
			_accumTime += Time.deltaTime;
			// With a 2 second push, 0.5 seconds in gives t = 0.25.
			float t = _accumTime / _totalPushingTime;
			
			
			Vector3 pos = Vector3.Lerp(_movingFrom, _movingTo, t);
			// Only x and z come from the lerp, so the crate keeps its current height on a flat
			// push.
			crate1Transf.position = new Vector3(pos.x,
										crate1Transf.position.y,
										pos.z);
			
			// Check tile change
			int rowM;
			int colM;
			TileManager.GetRowColAtWorldPos(crate1Transf.position, out rowM, out colM);
			
			// Random.Range with int arguments returns 0, 1 or 2, choosing one of three push
			// sounds; checkStepDown may also switch to the step-down slide midway.
			if (rowM != _prevRow || colM != _prevCol) {
				float randVal = UnityEngine.Random.Range(0, 3);
				SoundManager.PlaySound((int) SOUND.PUSH + (int) Mathf.Floor(randVal));
			
				// Check Z-axis step down
				if (checkStepDown()) {
					_subState = SubState.MOVING_STEP_DOWN;
				}
				
				_prevRow = rowM;
				_prevCol = colM;
			}
			
			// Check final step
			if (t >= 1.0f) {
				// Update crate pos
				_sm.selectedCrate.UpdatePos();
				// Vector3.Lerp clamps t, so the crate already sits on the target x and z here; the
				// crate's cell is updated before the collision map is rebuilt from it.
				TileManager.UpdateCollisionMap();
				
				TileManager.ClearSelection();
				  
				// Unselect the player 
				_sm.playerMover.Stop();
				
				// tell the GameManager that this crate has moved
				GameManager.OnCrateEndItsMove(_sm.selectedCrate);
					
				_sm.SetState(InputState2.DEFAULT);
				
				// Check if the box is crunecheable
				if (_sm.selectedCrate.crateType == CrateType.CRUNCH_BOX) {
					// Crunch boxes run their crunch action only after the move has been reported
					// and input has returned to default.
					CrunchAction ca = (_sm.selectedCrate.gameObject.GetComponent(typeof(CrunchAction)) as CrunchAction);
					ca.Crunch();
				}
			}
			break;
		case SubState.MOVING_STEP_DOWN:
			// This slide runs to t = 1.2; since Lerp clamps at 1, the extra 0.2 of the push time
			// is spent only on the drop.
			_accumTime += Time.deltaTime;
			t = _accumTime / _totalPushingTime;
						
			pos = Vector3.Lerp(_movingFrom, _movingTo, t);
			
			if (t >= 1-0.05f) {
				// tr goes from 0 at t = 0.95 to 1 at t = 1.2 (0.5 at t = 1.075); since each frame
				// blends from the crate's current height toward the lower one, the fall eases in
				// rather than being linear.
				float tr = 1.0f - ((1.2f-t) / 0.250000060f);
				crate1Transf.position = Vector3.Lerp(new Vector3(pos.x,
				                                                 crate1Transf.position.y,
				                                                 pos.z),
				                                     new Vector3(pos.x,
				                            						 pos.y,
				            							 			 pos.z), tr);
			}
			else {
				// Before t reaches 0.95 the crate slides flat at its current height.
				crate1Transf.position = new Vector3(pos.x,
                                    								crate1Transf.position.y,
                                    								pos.z);
			
			}
			
			// Check tile change
			int rowZ;
			int colZ;
			TileManager.GetRowColAtWorldPos(crate1Transf.position, out rowZ, out colZ);
			if (rowZ != _prevRow || colZ != _prevCol) {
				float randVal = UnityEngine.Random.Range(0, 3);
				SoundManager.PlaySound((int) SOUND.PUSH + (int) Mathf.Floor(randVal));
				_prevRow = rowZ;
				_prevCol = colZ;
			}
			
			// Check final step
			if (t >= 1.2f) {
				SoundManager.PlaySound((int) SOUND.CRATE_FALL);
				// Update crate pos
				_sm.selectedCrate.UpdatePos();
				TileManager.UpdateCollisionMap();
				
				// Unselect the crate
				_sm.selectedCrate.Select(false);
				
				// Unselect tiles
				TileManager.ClearSelection();
				  
				// Unselect the player 
				_sm.playerMover.Stop();


				// Final pos
				crate1Transf.position = _tilePosMovingTo;
				
				// The crate is snapped to the target tile's own position and its rotation reset to
				// the one stored by the last checkStepDown call.
				crate1Transf.rotation = quatFrom;

				// tell the GameManager that this crate has moved
				GameManager.OnCrateEndItsMove(_sm.selectedCrate);
				
				_sm.SetState(InputState2.DEFAULT);
				
				// Check if the box is crunecheable
				if (_sm.selectedCrate.crateType == CrateType.CRUNCH_BOX) {
					CrunchAction ca = (_sm.selectedCrate.gameObject.GetComponent(typeof(CrunchAction)) as CrunchAction);
					ca.Crunch();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Sets up the push: the start point, the end point (stacked on a crate or on the tile), the
	/// duration, and the player's straight move behind the crate.
	/// </summary>
	private void playerReachGoalNotify (System.Object sender)
	{
		_accumTime = 0.0f;
		
		crate1Transf = _sm.selectedCrate.transform;
		
        _movingFrom = crate1Transf.position;

		Crate crateTo = TileManager.GetObstacleAt(_movingToRow, _movingToCol);
		if (crateTo != null) {
			// An occupied target puts the crate on top of the other one; a crate at y = 0 makes
			// the goal y = 40.
			_movingTo = new Vector3(crateTo.transform.position.x,
				crateTo.transform.position.y+CRATE_HEIGHT,
				crateTo.transform.position.z);
			_tilePosMovingTo = _movingTo;
		}
		else {
			Tile tileTo = TileManager.GetTileAt(_movingToRow, _movingToCol);
			
			_movingTo = tileTo.transform.position;
			_tilePosMovingTo = tileTo.transform.position;
		}
		
		
		// Fix positions to push from the player point of view
		
        float distX = crate1Transf.position.x - _sm.playerMover.transform.position.x;
		float distZ = crate1Transf.position.z - _sm.playerMover.transform.position.z;
		
		// Duration is planar distance over half of PlayerMover.DEF_SPEED, so the crate moves at
		// half the player's default speed.
		float distance = Vector2.Distance(new Vector2(_movingFrom.x, _movingFrom.z), new Vector2(_tilePosMovingTo.x, _tilePosMovingTo.z));
		_totalPushingTime = distance / (PlayerMover.DEF_SPEED / 2.0f);
		
		// The player keeps its offset from the crate: crate at x = 100, player at x = 50, target x
		// = 150 sends the player to x = 100.
		Vector3 newPosToMove = new Vector3(_tilePosMovingTo.x - distX, _sm.playerMover.transform.position.y, _tilePosMovingTo.z - distZ);
		
		_sm.playerMover.MoveStraightTo(newPosToMove);
		
		// Stores the player's position on the undo stack.
		UndoManager.Push(_sm.playerMover.transform.position);
		
		TileManager.GetRowColAtWorldPos(_sm.playerMover.transform.position, out _prevRow, out _prevCol);
		
		_sm.selectedCrate.Select(false);
		
		
		// Must be set before checkStepDown, which measures the drop from it.
		floorHeightAtCrate = TileManager.GetHeight(_sm.selectedCrate.row, _sm.selectedCrate.col) - CRATE_HEIGHT;
		if (!checkStepDown())
			_subState = SubState.MOVING;
		else {
			_subState = SubState.MOVING_STEP_DOWN;
		}
		
	}
	
	/// <summary>
	/// Returns false when the crate already stands on the target cell or the next cell in the push
	/// direction is not more than 39 below floorHeightAtCrate; otherwise it lowers _movingTo to
	/// that cell's height and returns true. For S, E, N and W the next cell is row-1, col-1, row+1
	/// and col+1; with floorHeightAtCrate 80 and a next cell at 20 the drop is 60, so the goal y
	/// becomes 20.
	/// </summary>
	private bool checkStepDown()
	{
		Dir movingDir = MoveUtil.GetDirection(crate1Transf.position, _movingTo);
		
		// Stores the current rotation, which the step-down slide puts back when it ends.
		quatFrom = crate1Transf.rotation;
		
		Tile tileTo = TileManager.GetTileAt(_movingToRow, _movingToCol);
		switch (movingDir) {

		case Dir.S:
			int rowCrateUd;
			int colCrateUd;
			TileManager.GetRowColAtWorldPos(new Vector3(crate1Transf.position.x,
				crate1Transf.position.y,
				crate1Transf.position.z),
				out rowCrateUd,
				out colCrateUd);
			if (rowCrateUd == _movingToRow && colCrateUd == _movingToCol) {
				return false;
			}
			else {
				float heightNextRow = TileManager.GetHeight(rowCrateUd-1, colCrateUd);
				
				float diffH = floorHeightAtCrate - heightNextRow;
				
				if (diffH > CRATE_HEIGHT-1) {
					_movingTo = new Vector3(tileTo.transform.position.x, heightNextRow, tileTo.transform.position.z);
				}
				else
					return false;
			}
			break;
		case Dir.E:
			int rowCrateRr;
			int colCrateRr;
			TileManager.GetRowColAtWorldPos(new Vector3(crate1Transf.position.x,
				crate1Transf.position.y,
				crate1Transf.position.z),
				out rowCrateRr,
				out colCrateRr);
			if (rowCrateRr == _movingToRow && colCrateRr == _movingToCol) {
				return false;
			}
			else {
				float heightNextRow = TileManager.GetHeight(rowCrateRr, colCrateRr-1);
				
				float diffH = floorHeightAtCrate - heightNextRow;
				
				
				if (diffH > CRATE_HEIGHT-1) {
					_movingTo = new Vector3(tileTo.transform.position.x, heightNextRow, tileTo.transform.position.z);
				}
				else
					return false;
				
			}
			break;	
		case Dir.N:
			int rowCrateDd;
			int colCrateDd;
			TileManager.GetRowColAtWorldPos(new Vector3(crate1Transf.position.x,
				crate1Transf.position.y,
				crate1Transf.position.z),
				out rowCrateDd,
				out colCrateDd);
			if (rowCrateDd == _movingToRow && colCrateDd == _movingToCol) {
				return false;
			}
			else {
				float heightNextRow = TileManager.GetHeight(rowCrateDd+1, colCrateDd);
				
				float diffH = floorHeightAtCrate - heightNextRow;
				
				
				if (diffH > CRATE_HEIGHT-1) {
					_movingTo = new Vector3(tileTo.transform.position.x, heightNextRow, tileTo.transform.position.z);
				}
				else
					return false;
				
			}
			break;
		case Dir.W:
			int rowCrateLl;
			int colCrateLl;
			TileManager.GetRowColAtWorldPos(new Vector3(crate1Transf.position.x,
				crate1Transf.position.y,
				crate1Transf.position.z),
				out rowCrateLl,
				out colCrateLl);
			if (rowCrateLl == _movingToRow && colCrateLl == _movingToCol) {
				return false;
			}
			else {
				float heightNextRow = TileManager.GetHeight(rowCrateLl, colCrateLl+1);
				
				float diffH = floorHeightAtCrate - heightNextRow;
				
				
				if (diffH > CRATE_HEIGHT-1) {
					_movingTo = new Vector3(tileTo.transform.position.x, heightNextRow, tileTo.transform.position.z);
				}
				else
					return false;
				
			}
			break;
		}
		
		return true;
	}
}
