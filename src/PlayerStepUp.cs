/*
 * Plays one climb from a lower path point to a higher one and calls the finish handler given to
 * Enter when it ends. Enter picks the climb animation by direction. Update, called each
 * FixedUpdate by PlayerMover, advances t by frame time scaled by DEF_SPEED. The player stays put
 * until t 0.3, then follows a height curve and a horizontal ease until 0.8, and is then placed on
 * the target as the handler fires.
 */
using UnityEngine;

public class PlayerStepUp {
	private enum SteppingStatus {
		STEP = 0,
		WALK = 1,
	}

	private Transform _playerTransform;
	private ModuleSprite _sprite;
	private ModuleSprite _spriteTV;
	private float _accumTime;
	private float _totalTime;
	private Dir _curDir;
	private SteppingStatus _stepStatus;
	private Vector3 _fromPos;
	private Vector3 _toPos;
	private EventNotification _onFinish;
	/// <summary>
	/// Height curve as fractions of the rise; values above 1 lift the player past the target height
	/// before it settles on it.
	/// </summary>
	private float[] ypos = new float[]{0f, 0.75f, 1.2f, 1.3f, 1.2f, 1f};

	public PlayerStepUp(Transform playerTransform, ModuleSprite spr, ModuleSprite sprTV){
		_playerTransform = playerTransform;
		_sprite = spr;
		_spriteTV = sprTV;
	}

	void setTopViewRotation(float angle){
		_spriteTV.transform.localRotation = Quaternion.Euler(new Vector3(90f, angle, 0f));
	}

	public Dir Enter(Vector3 from, Vector3 to, EventNotification onFinish){
		_onFinish += onFinish;
		_stepStatus = SteppingStatus.STEP;
		_accumTime = 0f;
		_totalTime = 1f;
		_fromPos = from;
		_toPos = to;
		_curDir = MoveUtil.GetDirection(from, to);
		switch (_curDir){
		case Dir.W:
			_sprite.SetAnim("CLIMB_NW");
			setTopViewRotation(0f);
			break;
		case Dir.E:
			_sprite.SetAnim("CLIMB_SE");
			setTopViewRotation(180f);
			break;
		case Dir.N:
			_sprite.SetAnim("CLIMB_NE");
			setTopViewRotation(90f);
			break;
		case Dir.S:
			_sprite.SetAnim("CLIMB_SW");
			setTopViewRotation(-90f);
			break;
		}
		_sprite.Play(false, false);
		return _curDir;
	}

	public void Update(){
		float speedFactor = PlayerMover.DEF_SPEED / PlayerMover.NORMAL_SPEED;
		_accumTime += Time.deltaTime * speedFactor;
		Update(_accumTime / _totalTime);
	}

	public void Update(float t){
		switch (_stepStatus){
		case SteppingStatus.STEP:
			// The climb ends at t 0.8, about 0.8 seconds at NORMAL_SPEED; the player is snapped to
			// the target because the ease has covered only 0.64 of the distance by then.
			if (t > 0.8f){
				_playerTransform.position = _toPos;
				if (_onFinish != null){
					_onFinish.Invoke(this);
					_onFinish = null;
				}
			}else if (t > 0.3f){
				// (t - 0.3) / 0.5 maps t 0.3 to 0.8 onto 0 to 1 for the height curve, while the
				// horizontal coordinate eases by t squared. W and E moves change z, and N and S
				// moves change x.
				float y = getPosY(_fromPos.y, _toPos.y, (t - 0.3f) / 0.5f);
				float h;
				switch (_curDir){
				case Dir.W:
				case Dir.E:
					h = _fromPos.z + (_toPos.z - _fromPos.z) * (t * t);
					_playerTransform.position = new Vector3(_playerTransform.position.x, y, h);
					break;
				case Dir.N:
				case Dir.S:
					h = _fromPos.x + (_toPos.x - _fromPos.x) * (t * t);
					_playerTransform.position = new Vector3(h, y, _playerTransform.position.z);
					break;
				}
			}
			break;
		}
	}

	float getPosY(float fromPos, float toPos, float t){
		// Five segments of width 0.2. For a climb from y 0 to 39, t 0.5 lies halfway through
		// segment 2, so Lerp(1.2, 1.3, 0.5) = 1.25 gives a height of 48.75.
		float step = 1f / (ypos.Length - 1);
		for (int i = 0; i < ypos.Length - 1; i++){
			if (t < (i + 1) * step)
				return fromPos + (toPos - fromPos) * Mathf.Lerp(ypos[i], ypos[i + 1], (t - i * step) / step);
		}
		return toPos;
	}
}
