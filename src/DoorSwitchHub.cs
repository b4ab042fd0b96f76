/*
 * Slides a set of door objects along per-door directions once every registered switch is on, and
 * slides them back when a switch reports off and closeDoorAtLeave is set. Switches call
 * SecondarySwitchNotify with their index. That call updates _secondarySwitchsState and then starts
 * an opening or a closing, which Update carries out frame by frame using the shared timer
 * _accumTime against per-door delays. ExecuteInEditMode makes Update run in the editor too, where
 * checkDefInit sizes the arrays and green debug lines link the hub to each door.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DoorSwitchHub : MonoBehaviour {
	
	/// <summary>
	/// Distance a door travels from its start, and also the threshold Update uses to stop moving it
	/// in either direction.
	/// </summary>
	public float maxOpenDistance = 1.6f;
	public float openSpeedUp = 1.0f;
	public float openSpeedDown = 3.0f;
	
	public GameObject[] doorToOpen;
	/// <summary>
	/// Parallel to doorToOpen and indexed the same way; Start reads doorOpenDir[i] for every door.
	/// </summary>
	public Vector3[] doorOpenDir;
	/// <summary>
	/// Seconds after the latest trigger before each door starts moving, measured against
	/// _accumTime, which every trigger resets to zero.
	/// </summary>
	public float[] doorOpenDelay;
	public float[] closeDelayTime;
	public bool closeDoorAtLeave;
	
	/// <summary>
	/// Number of switches that must all be on; zero leaves _secondarySwitchsState null, so any on
	/// notification opens the doors.
	/// </summary>
	public int activationSwitchsCount;
	public bool switchActivationOrderIsImportant;
	
	
	private Vector3[] _doorInitialPos;
	private Vector3[] _doorFinalPos;
	private bool[] _isDoorSheetOpen;
	private bool[] _isDoorSheetClosed;
	private bool _isOpeningDoor;
	private bool _isClosingDoor;
	private bool[] _secondarySwitchsState;
	
	private float _accumTime;
	
	void Start() {
		
		
		
		if(doorToOpen != null) {
			_doorInitialPos = new Vector3[doorToOpen.Length];
			_doorFinalPos = new Vector3[doorToOpen.Length];
			_isDoorSheetOpen = new bool[doorToOpen.Length];
			_isDoorSheetClosed = new bool[doorToOpen.Length];
			for(int i = 0; i < doorToOpen.Length; i++) {
				_doorInitialPos[i] = doorToOpen[i].transform.position;
				// Open position, for example a start at y 0 with direction (0,1,0) and
				// maxOpenDistance 1.6 gives y 1.6.
				_doorFinalPos[i] = doorToOpen[i].transform.position + doorOpenDir[i] * maxOpenDistance;
				_isDoorSheetOpen[i] = false;
				_isDoorSheetClosed[i] = false;
			}
		}
		
		if(activationSwitchsCount != 0) {
			_secondarySwitchsState = new bool[activationSwitchsCount];
		}
	}
	
	private void checkDefInit() {
		
		// In edit mode this fills in missing arrays so the inspector has something to edit, and
		// doors default to opening upward; arrays that already exist keep their length.
		if(doorOpenDelay == null)
			doorOpenDelay = new float[doorToOpen.Length];
		if(closeDelayTime == null)
			closeDelayTime = new float[doorToOpen.Length];
		if(doorOpenDir == null) {
			doorOpenDir = new Vector3[doorToOpen.Length];
			for(int i = 0; i < doorToOpen.Length; i++) {
				doorOpenDir[i] = new Vector3(0.0f,1.0f,0.0f);
			}
		}
		if(_doorInitialPos == null)
			_doorInitialPos = new Vector3[doorToOpen.Length];
		if(_doorFinalPos == null)
			_doorFinalPos = new Vector3[doorToOpen.Length];
		if(_isDoorSheetOpen == null)
			_isDoorSheetOpen = new bool[doorToOpen.Length];
		if(_isDoorSheetClosed == null)
			_isDoorSheetClosed = new bool[doorToOpen.Length];
	}
	
	void Update() {
		
		if(doorToOpen != null) {
			if(!Application.isPlaying) {
				checkDefInit();
			}
			
			for(int i = 0; i < doorToOpen.Length; i++) {
				Debug.DrawLine(gameObject.transform.position, doorToOpen[i].transform.position, Color.green);
			}
			
			// One timer serves all doors, and each door waits until the timer passes its own
			// delay.
			_accumTime += Time.deltaTime;
			
			if(_isOpeningDoor) {
				for(int i = 0; i < doorToOpen.Length; i++) {
					if(!_isDoorSheetOpen[i] && _accumTime >= doorOpenDelay[i]) {
						// The door moves openSpeedUp units per second until it is maxOpenDistance
						// from its start, then snaps to the exact final position, which removes
						// any overshoot from the last frame.
						if(Vector3.Distance(doorToOpen[i].transform.position, _doorInitialPos[i]) < maxOpenDistance) {
							doorToOpen[i].transform.position += doorOpenDir[i] * Time.deltaTime * openSpeedUp;
						} else {
							doorToOpen[i].transform.position = _doorFinalPos[i];
							_isDoorSheetOpen[i] = true;
						}
					}
				}
				// Opening ends only once every door has snapped open.
				bool allDoorSheetOpen = true;
				for(int i = 0; i < doorToOpen.Length; i++) {
					if(!_isDoorSheetOpen[i]) {
						allDoorSheetOpen = false;
						break;
					}
				}
				_isOpeningDoor = !allDoorSheetOpen;
				if (allDoorSheetOpen) TileManager.UpdateCollisionMap();
				
			} else if(_isClosingDoor) {
				for(int i = 0; i < doorToOpen.Length; i++) {
					if(!_isDoorSheetClosed[i] && _accumTime >= closeDelayTime[i]) {
						// This mirrors opening: the door moves back at openSpeedDown until it is
						// maxOpenDistance from the open position, then snaps to its start.
						if(Vector3.Distance(doorToOpen[i].transform.position, _doorFinalPos[i]) < maxOpenDistance) {
							doorToOpen[i].transform.position += doorOpenDir[i] * Time.deltaTime * openSpeedDown * -1.0f;
						} else {
							doorToOpen[i].transform.position = _doorInitialPos[i];
							_isDoorSheetClosed[i] = true;
						}
					}
				}
				bool allDoorSheetClosed = true;
				for(int i = 0; i < doorToOpen.Length; i++) {
					if(!_isDoorSheetClosed[i]) {
						allDoorSheetClosed = false;
						break;
					}
				}
				_isClosingDoor = !allDoorSheetClosed;
				if (allDoorSheetClosed) TileManager.UpdateCollisionMap();
			}
		}
	}
	
	public void SecondarySwitchNotify(int order, bool state) {
		
		if(_secondarySwitchsState != null && order < _secondarySwitchsState.Length) {
			// In ordered mode, an on from switch n counts only when switches 0 to n-1 are already
			// on; otherwise the notification is dropped. With three switches, pressing 0 then 2
			// leaves 2 off, while pressing 0, 1, 2 in turn opens the doors.
			if(switchActivationOrderIsImportant && state) {
				for(int i = 0; i < order; i++) {
					if(!_secondarySwitchsState[i])
						return;
				}
				_secondarySwitchsState[order] = state;
				// Disabilitazioni...
				for(int i = order+1; i < _secondarySwitchsState.Length; i++) {
					_secondarySwitchsState[i] = false;
				}
			} else {
				// An off notification clears the switch only when doors close on leave; otherwise
				// switches stay latched on.
				if(state) {
					_secondarySwitchsState[order] = state;
				} else if(closeDoorAtLeave) {
					_secondarySwitchsState[order] = state;
				}
			}
		}
		
		// An out-of-range order skips the state update but still runs the open or close check.
		if(state) {
			checkForOpening();
		} else {
			checkForClosing();
		}
	}
	
	private void checkForOpening() {
		if(_secondarySwitchsState != null) {
			for(int i = 0; i < _secondarySwitchsState.Length; i++) {
				if(!_secondarySwitchsState[i])
					return;
			}
		}
		
		// Restarts the delay timer and re-arms every door's open flag, so the doors run the
		// opening pass again from wherever they stand.
		_accumTime = 0.0f;
		_isOpeningDoor = true;
		_isClosingDoor = false;
		
		for(int i = 0; i < doorToOpen.Length; i++) {
			_isDoorSheetOpen[i] = false;
		}
	}
	
	private void checkForClosing() {
		// Without closeDoorAtLeave an off notification does nothing here. With it, every switch is
		// cleared, so all of them must be triggered again before the doors reopen.
		if(closeDoorAtLeave) {
			_accumTime = 0.0f;
			_isOpeningDoor = false;
			_isClosingDoor = true;
			
			for(int i = 0; i < doorToOpen.Length; i++) {
				_isDoorSheetClosed[i] = false;
			}
			
			if(_secondarySwitchsState != null) {
				for(int i = 0; i < _secondarySwitchsState.Length; i++) {
					_secondarySwitchsState[i] = false;
				}
			}
		} 
	}
	
	/// <summary>
	/// Returns the latched state of one switch, or false when there are no switches.
	/// </summary>
	public bool IsActive(int order) {
		if(_secondarySwitchsState != null) {
			return _secondarySwitchsState[order];
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Starts closing regardless of closeDoorAtLeave and clears every switch state.
	/// </summary>
	public void DeactivateAll() {
		
		_accumTime = 0.0f;
		_isOpeningDoor = false;
		_isClosingDoor = true;
		
		for(int i = 0; i < doorToOpen.Length; i++) {
			_isDoorSheetClosed[i] = false;
		}
		
		if(_secondarySwitchsState != null) {
			for(int i = 0; i < _secondarySwitchsState.Length; i++) {
				_secondarySwitchsState[i] = false;
			}
		}
	}
}
