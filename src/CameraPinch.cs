/*
 * Zooms the camera it sits on while two touches pinch: the camera's view grows as the fingers close
 * and shrinks as they spread, within half and twice its size at start. IsPinching is true while
 * two touches are down, so the input states leave them alone.
 */
using UnityEngine;

public class CameraPinch : MonoBehaviour {
	
	private static bool _pinching;
	
	private float _prevDistance;
	private float _startSize;
	
	void Awake () {
		_pinching = false;
		_startSize = camera.orthographic ? camera.orthographicSize : camera.fieldOfView;
	}
	
	void Update () {
		if (Input.touchCount != 2) {
			_pinching = false;
			return;
		}
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if (_pinching) {
			// One pixel of finger travel changes the view by one unit of orthographic size, or by
			// a tenth of a degree of field of view.
			float delta = _prevDistance - distance;
			if (camera.orthographic) {
				camera.orthographicSize = Mathf.Clamp(camera.orthographicSize + delta, _startSize * 0.5f, _startSize * 2f);
			}
			else {
				camera.fieldOfView = Mathf.Clamp(camera.fieldOfView + delta * 0.1f, _startSize * 0.5f, _startSize * 2f);
			}
		}
		_pinching = true;
		_prevDistance = distance;
	}
	
	public static bool IsPinching() {
		return _pinching;
	}
}
