/*
 * Routes Unity's per-frame callbacks to one active input state object. SetState leaves the old
 * state, builds a new one for the requested enum value, clears the walk-cancel flag and enters it.
 * While input is locked, Update and FixedUpdate are skipped, but OnGUI still reaches the state.
 * Fields are static, so every instance shares one current state.
 */
using UnityEngine;

public class InputStateManager : StateManager
{
	// hack to get around new rule: static properties cannot contain [HideInInspector]
	[HideInInspector]
	public PlayerMover playerMover;
	[HideInInspector]
	public Crate selectedCrate;
	[HideInInspector]
	public PlayerEntrance playerEntrance;
	[HideInInspector]
	public CameraLimits camLimits;
	
	private static InputStateManager _instance;
	private static bool _lockInput = false;
	
	private static InputState2 _is;
	private static IState _curState = null;
	private static bool _switchToDef = false;
	
	/// <summary>
	/// Builds the DEFAULT state before the camera limits are found.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		_lockInput = false;
		_switchToDef = false;
		SetState(InputState2.DEFAULT);
		
		GameObject camObj = GameObject.FindGameObjectWithTag("MainCamera");
		camLimits = camObj.GetComponent(typeof(CameraLimits)) as CameraLimits;
	}

	private void Start()
	{
		GameObject entObj = GameObject.FindGameObjectWithTag("PlayerEntrance");
		playerEntrance = entObj.GetComponent(typeof(PlayerEntrance)) as PlayerEntrance;
		
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		playerMover = playerObj.GetComponent(typeof(PlayerMover)) as PlayerMover;
	}
	
	private void OnGUI()
	{
		if (_curState != null)
		{
			_curState.OnGUI();
		}
	}
	
	private void FixedUpdate()
	{
		if (_lockInput == true)
			return;
		if (_curState != null)
		{
			_curState.FixedUpdate();
		}

	}
	
	private void Update()
	{
		if (_lockInput == true)
			return;
		if (_curState != null)
		{
			_curState.Update();
		}
		// Camera limits are enforced after the state's own Update may have moved the camera.
		camLimits.RestrictCameraPos();

	}
	
	/// <summary>
	/// Locking or unlocking both clear selections and return to DEFAULT.
	/// </summary>
	public void LockInput(bool val)
	{
		_lockInput = val;
		ResetInputSystem();
	}
	
	public void SetState(InputState2 ist)
	{
		if (_curState != null)
			_curState.Leave();

		_is = ist;
		switch(ist)
		{
			case InputState2.DEFAULT:
				_curState = new StateDef(this);
				break;
			case InputState2.WALK:
				_curState = new StateWalk(this);
				break;
			case InputState2.SELECT_CRATE:
				_curState = new StateSelectCrate(this);
				break;
			case InputState2.MOVE_CAMERA:
				_curState = new StateMoveCamera(this);
				break;
		}
		
		_switchToDef = false;
		_curState.Enter();
	}
	
	public InputState2 GetState()
	{
	  return _is;
	}
	
	public void CancelWalk()
	{
		// Only sets a flag; a state is expected to poll ShouldCancelWalk and clear it with
		// ResetCancelWalk.
		_switchToDef = true;
	}

	public static bool ShouldCancelWalk()
	{
		return(_switchToDef);
	}

	public static void ResetCancelWalk()
	{
		_switchToDef = false;
	}
	
	public bool IsPicking(int layer, out RaycastHit hit)
	{
		Vector3 forward, pointAtCamera;
		getPickingVectors(out forward, out pointAtCamera);
		
		// The ray starts 100 units behind the mouse point along forward, so objects near or behind
		// the camera's near plane can still be hit; layer is used as the raycast mask.
		return Physics.Raycast(pointAtCamera - forward*100f, forward, out hit, float.PositiveInfinity, layer);
	}
	
	private void getPickingVectors(out Vector3 forward, out Vector3 pointAtCamera)
	{
		// define the mouse coordinates closest to the camera
		pointAtCamera = Camera.main.ScreenToWorldPoint(new Vector3(GameInput.MouseX, GameInput.MouseY, 0));
		
		// In perspective the direction comes from two unprojected points; in orthographic every
		// ray is parallel to the camera's forward.
		if (!Camera.main.orthographic)
		{
			// define the mouse coordinates in 100 units distance
			Vector3 pointAhead = Camera.main.ScreenToWorldPoint(new Vector3(GameInput.MouseX, GameInput.MouseY, 100));
		
			// create line in the direction of the mouse
			forward = pointAhead - pointAtCamera;
			
			forward.Normalize();
		}
		else
			forward = Camera.main.transform.forward;
		
	}
	
	public void ResetInputSystem()
	{
		InteractiveObjectManager.UnSelectAll();
		TileManager.ClearSelection();
		SetState(InputState2.DEFAULT);
	}
	
	public static InputStateManager GetInstace()
	{
		return _instance;
	}
}
