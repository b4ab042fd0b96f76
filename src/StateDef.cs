using UnityEngine;

/// <summary>
/// Default input state: idles with player gestures, and turns a press into a camera drag, a crate
/// selection or a walk.
/// </summary>
public class StateDef : IState {
	
	private float _startTimeIdle;
	
	private InputStateManager _sm;
	private Vector3 _mousePosAtMouseDown;
	
	public StateDef (StateManager sm)
	{
		_sm = sm as InputStateManager;
    }
	
	public void Enter ()
	{
		_startTimeIdle = Time.realtimeSinceStartup;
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
	
	private float accumTime;
	
    public void Update()
    {
		// Ignore clicks on settings screen
		if (HUDManager.IsSettingsOpened())
			return;
		
		if (HUDTexts.IsOpened())
			return;

		if (MsgBoxObjective.IsOpened)
			return;
		
		if (UndoManager.IsUndoing())
			return;
		
		if (CameraPinch.IsPinching())
			return;

		if (FacebookAPI.IsShowingMsgBox())
			return;

		if (_sm.playerEntrance.IsMovingPlayer())
			return;

		// check idle
		if (Time.realtimeSinceStartup - _startTimeIdle > 5.0f) {
			
			// Idle behaviour:
			// Do a funny player gesture
			_sm.playerMover.PerformGesture();
		
			_startTimeIdle = Time.realtimeSinceStartup;
		}
		
		// Look for movement in the screen x or y
		if (Input.GetMouseButtonDown(0)) {
			_mousePosAtMouseDown = GameInput.MousePosition;
		}

		if (Input.GetMouseButton(0)) {
			// If the distance covered since the mouse down is greater than some pixels,
			// switch to camera move state
			if (Vector3.Distance(GameInput.MousePosition, _mousePosAtMouseDown) > 3.0f) {
				_sm.SetState(InputState2.MOVE_CAMERA);
				return;	
			}
		}

		// Look for picking on the crates.
		// If any touch is "ending", the touch is valid.
		RaycastHit hit;
		// Only a release without a prior drag picks; the mask covers layers 20 and 22.
		if ( Input.GetMouseButtonUp(0) && _sm.IsPicking((1 << 20) | (1 << 22), out hit) ) {
			GameObject gob = hit.transform.gameObject;
			
			// Check if it contains a Crate component
			Crate crate = gob.GetComponent(typeof(Crate)) as Crate; 
			if (crate != null) {
			
				// Select crate
				TileManager.ClearSelection();

				_sm.selectedCrate = crate;
				_sm.selectedCrate.Select(true);
					
				_sm.SetState(InputState2.SELECT_CRATE);
				
				// telemetry
				ObjectiveManager.CrateWasSelected();
			}
			else {
				
				// walk to the floor
				_sm.SetState(InputState2.WALK);
			}
		}
	}
	
	/// <summary>
	/// Throttled hover highlight: raycasts at most once per 0.1 s of accumulated frame time.
	/// </summary>
	private void hoverOnTiles()
	{
		accumTime += Time.deltaTime;
		if (accumTime >= 0.100f) {
			accumTime = 0;
			
			RaycastHit hit;
			
			// effect on tiles collider
			if (_sm.IsPicking((1 << 20) | (1 << 22), out hit)) {
				TileManager.ClearSelection();
				
				Tile ts;
				
				ts = hit.collider.GetComponent<Tile>();
				if (ts != null) {
					ts.SetSelection(true);
				}
			}	
		}
	}

}
