/*
 * Slides a door between its start position and an open position worked out once in Start,
 * animating over openTime or closeTime in Update. When a slide finishes, the door finds its grid
 * cell, has TileManager refresh the neighbours of that cell, and then invokes the callback given
 * to OpenDoor or CloseDoor, if any. The state starts at CLOSED, the enum's default value.
 */
using UnityEngine;

public class Door : MonoBehaviour {
	
	public enum DoorOpenType {
		TO_RIGHT,
		TO_LEFT,
		TO_BOTTOM
	}
	
	
	/* Door States */
	enum State {
		CLOSED,
		OPENING,
		OPENED,
		CLOSING
	}
	State _state;
	float _accumTime;
	public float openTime = 1.4f;
	public float closeTime = 1.0f;
	public float deltaEndPos = 50; 
	public bool IsOnNorthWall = true;
	public DoorOpenType doorType;
	Vector3 _closedPos, _openPos;
	DoorOpened _doorOpened, _doorClosed;
	
	// Use this for initialization
	void Start () {
		_closedPos = this.transform.position;
		// Doors on the north wall slide along z and others slide along x, with TO_RIGHT meaning
		// the negative direction; TO_BOTTOM lowers the door by deltaEndPos in both cases.
		if (IsOnNorthWall) {
			if (this.doorType == DoorOpenType.TO_RIGHT) {
				_openPos = new Vector3(_closedPos.x, _closedPos.y, _closedPos.z - deltaEndPos);
			}
			else if (this.doorType == DoorOpenType.TO_LEFT) {
				_openPos = new Vector3(_closedPos.x, _closedPos.y, _closedPos.z + deltaEndPos);
			}
			else if (this.doorType == DoorOpenType.TO_BOTTOM) {
				_openPos = new Vector3(_closedPos.x, _closedPos.y - deltaEndPos, _closedPos.z);
			}
		}
		else {
			if (this.doorType == DoorOpenType.TO_RIGHT) {
				_openPos = new Vector3(_closedPos.x - deltaEndPos, _closedPos.y, _closedPos.z);
			}
			else if (this.doorType == DoorOpenType.TO_LEFT) {
				_openPos = new Vector3(_closedPos.x + deltaEndPos, _closedPos.y, _closedPos.z);
			}
			else if (this.doorType == DoorOpenType.TO_BOTTOM) {
				_openPos = new Vector3(_closedPos.x, _closedPos.y - deltaEndPos, _closedPos.z);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (_state) {
		case State.OPENING: {
				_accumTime += Time.deltaTime;
				// Lerp clamps at 1, so overshooting openTime on the last frame still ends exactly
				// at _openPos.
				this.transform.position = Vector3.Lerp(_closedPos, _openPos, _accumTime/openTime);
				if (_accumTime >= openTime) {
					_state = State.OPENED;
					int row, col;
					// When the parent's name contains "Maya", the door's own position gives the
					// cell; otherwise the parent's position does.
					if (this.gameObject.transform.parent.gameObject.name.IndexOf("Maya") != -1) {
						TileManager.GetRowColAtWorldPos(this.gameObject.transform.position, out row, out col);
					}
					else {
						TileManager.GetRowColAtWorldPos(this.gameObject.transform.parent.transform.position, out row, out col);
					}
					TileManager.UpdateDoorNeightbors(row, col);
					if (_doorOpened != null) {
						_doorOpened();
					}
				}
				break;
			}
		case State.CLOSING: {
				_accumTime += Time.deltaTime;
				this.transform.position = Vector3.Lerp(_openPos, _closedPos, _accumTime/closeTime);
				if (_accumTime >= closeTime) {
					_state = State.CLOSED;
					int row, col;
					if (this.gameObject.transform.parent.gameObject.name.IndexOf("Maya") != -1) {
						TileManager.GetRowColAtWorldPos(this.gameObject.transform.position, out row, out col);
					}
					else {
						TileManager.GetRowColAtWorldPos(this.gameObject.transform.parent.transform.position, out row, out col);
					}
					TileManager.UpdateDoorNeightbors(row, col);
					if (_doorClosed != null) {
						_doorClosed();
					}
				}
				break;
			}
		}
	}
	
	public void OpenDoor() {
		// The callback is cleared so one left over from an earlier call is not fired. The slide
		// always starts from _closedPos, so opening a half-closed door first snaps it shut.
		_doorOpened = null;
		_state = State.OPENING;
		_accumTime = 0;
	}
	
	public void OpenDoor(DoorOpened cbFn) {
		_doorOpened = cbFn;
		_state = State.OPENING;
		_accumTime = 0;
	}
	
	public void CloseDoor() {
		// Closing likewise restarts from _openPos and drops any earlier close callback.
		_doorClosed = null;
		_state = State.CLOSING;
		_accumTime = 0;
	}
	
	public void CloseDoor(DoorOpened cbFn) {
		_doorClosed = cbFn;
		_state = State.CLOSING;
		_accumTime = 0;
	}
	
	public bool IsOpened() {
		return _state == State.OPENED;
	}
	
}
