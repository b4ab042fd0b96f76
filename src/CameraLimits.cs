using UnityEngine;

/// <summary>
/// Keeps the main camera over the room and on the player. The camera looks at a point of the room
/// from a fixed distance: in iso view along +x+z with the pitch the scene gives it, in top view
/// straight down with +z up on the screen. Switching views keeps the point looked at and swaps the
/// player's sprites to match.
/// </summary>
public class CameraLimits : MonoBehaviour {
	
	private const float DISTANCE = 500f;
	/// <summary>
	/// Share of the way to the player covered in one second by the smooth follow.
	/// </summary>
	private const float FOLLOW_SPEED = 3f;
	
	private Transform _player;
	private PlayerMover _playerMover;
	private Quaternion _isoRotation;
	private Quaternion _topRotation = Quaternion.Euler(90f, 0f, 0f);
	private bool _isoView = true;
	
	void Awake () {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		_player = go.transform;
		_playerMover = go.GetComponent(typeof(PlayerMover)) as PlayerMover;
		_isoRotation = transform.rotation;
	}
	
	private Vector3 lookedAt() {
		return transform.position + transform.forward * DISTANCE;
	}
	
	private void lookAt(Vector3 point) {
		transform.position = point - transform.forward * DISTANCE;
	}
	
	/// <summary>
	/// Keeps the point looked at inside the grid's rectangle.
	/// </summary>
	public void RestrictCameraPos() {
		Vector3 min = TileManager.MinMapPos;
		TileMap map = TileManager.Map;
		Vector3 p = lookedAt();
		p.x = Mathf.Clamp(p.x, min.x, min.x + map.rows * map.cellWidth);
		p.z = Mathf.Clamp(p.z, min.z, min.z + map.cols * map.cellHeight);
		lookAt(p);
	}
	
	public void LookAtPlayer() {
		Vector3 from = lookedAt();
		lookAt(Vector3.Lerp(from, _player.position, Time.deltaTime * FOLLOW_SPEED));
	}
	
	public void LookAtPlayerNow() {
		lookAt(_player.position);
	}
	
	public bool IsIsoView() {
		return _isoView;
	}
	
	public void MoveToIsoView() {
		if (!_isoView) {
			SwitchView();
		}
	}
	
	public void SwitchView() {
		Vector3 p = lookedAt();
		_isoView = !_isoView;
		transform.rotation = _isoView ? _isoRotation : _topRotation;
		lookAt(p);
		if (_isoView) {
			_playerMover.SwitchToIsoView();
		}
		else {
			_playerMover.SwitchToTopView();
		}
	}
}
