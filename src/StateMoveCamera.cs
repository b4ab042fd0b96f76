/*
 * Drags the main camera across the ground plane while the primary button is held, then returns
 * control to the default input state once it is released. Enter and each new press store the
 * pointer and camera positions as an anchor, and every Update places the camera at that anchor
 * minus the pointer offset, keeping its height fixed.
 */
using UnityEngine;

public class StateMoveCamera : IState {
	private const int minX = -86;
	private const int maxX = 117;
	private const int minZ = -112;
	private const int maxZ = 41;
	
	private InputStateManager _sm;
	
	private Camera _cam;
	private Transform _camTransform;

	// Camera movement

	private Vector3 _mousePosAtMouseDown;
	private Vector3 _initialCameraPos;
	
	private CameraLimits camLim;
	
	public StateMoveCamera (StateManager sm)
	{
		_sm = sm as InputStateManager;
	}
	
	public void Enter ()
	{
		_cam = Camera.main;
		_mousePosAtMouseDown = GameInput.MousePosition;
		_initialCameraPos = _cam.transform.position;
		_camTransform = _cam.transform;

		camLim = Camera.mainCamera.GetComponent(typeof(CameraLimits)) as CameraLimits;
		
		TileManager.ClearSelection();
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
		// Ignore clicks on settings screen
		if (HUDManager.IsSettingsOpened())
			return;
		
		if (HUDTexts.IsOpened())
			return;

		if (ObjectiveManager.ShouldFreezeCamera())
			return;

		if (MsgBoxObjective.IsOpened)
			return;
		
		if (CameraPinch.IsPinching())
			return;
		
		// Multi-touch belongs to pinching, so a second finger stops the drag for this frame.
		if (Input.touchCount > 1)
			return;
		
		if (Input.GetMouseButtonDown(0)) {
			_mousePosAtMouseDown = GameInput.MousePosition;
			_initialCameraPos = _camTransform.position;
		}

		// The position is rebuilt from the anchor each frame rather than added to, so small
		// per-frame errors never build up.
		if (Input.GetMouseButton(0)) {
			float acumX, acumY;
			
			acumX = GameInput.MouseX - _mousePosAtMouseDown.x;
			acumY = GameInput.MouseY - _mousePosAtMouseDown.y;
			// In the isometric view the screen axes sit at 45 degrees to the world axes, so each
			// pointer axis is split evenly (0.707 each) across x and z; dragging 10 pixels right
			// moves the camera about 7.07 down x and 7.07 up z.
			if (camLim.IsIsoView()) {
				_camTransform.position = new Vector3(_initialCameraPos.x - (acumX * 0.707f) - (acumY * 0.707f),
															_initialCameraPos.y,
															_initialCameraPos.z + (acumX * 0.707f) - (acumY * 0.707f));
			}
			else {
				_camTransform.position = new Vector3(_initialCameraPos.x - acumX,
															_initialCameraPos.y,
															_initialCameraPos.z - acumY);
			}
		}
		
		// Releasing the button ends the drag.
		if (!Input.GetMouseButton(0)) {
			_sm.SetState(InputState2.DEFAULT);
		}		
    }

}
