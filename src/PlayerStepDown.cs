/*
 * Plays one leap down from a higher path point to a lower one over a normalized time t, then calls
 * the finish handler given to Enter. Enter sets the end points and the leap animation. Update,
 * called each FixedUpdate by PlayerMover, advances t by frame time scaled by DEF_SPEED. Up to t
 * 0.3 the player waits; up to 0.7 it arcs toward the target; from 0.7 to 1 it walks from the
 * landing point to the target.
 */
using UnityEngine;

public class PlayerStepDown {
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
	/// Height curve as fractions of the drop: 0 is the start height and -1 the target height, so
	/// the positive middle values lift the player above the start before it falls.
	/// </summary>
	private float[] ypos = new float[]{0f, 0.2f, 0.3f, 0.2f, -0.25f, -1f};

	public PlayerStepDown(Transform playerTransform, ModuleSprite spr, ModuleSprite sprTV){
		_playerTransform = playerTransform;
		_sprite = spr;
		_spriteTV = sprTV;
	}

	void setTopViewRotation(float angle){
		_spriteTV.transform.localRotation = Quaternion.Euler(new Vector3(90f, angle, 0f));
	}

	public Dir Enter(Vector3 from, Vector3 to, EventNotification onFinish){
		// Handlers are combined with += and cleared only after the step has invoked them, so Enter
		// must not run inside that invocation.
		_onFinish += onFinish;
		_stepStatus = SteppingStatus.STEP;
		_accumTime = 0f;
		_totalTime = 1f;
		_fromPos = from;
		_toPos = to;
		_curDir = MoveUtil.GetDirection(from, to);
		switch (_curDir){
		case Dir.W:
			_sprite.SetAnim("LEAPDOWN_NW");
			setTopViewRotation(0f);
			break;
		case Dir.E:
			_sprite.SetAnim("LEAPDOWN_SE");
			setTopViewRotation(180f);
			break;
		case Dir.N:
			_sprite.SetAnim("LEAPDOWN_NE");
			setTopViewRotation(90f);
			break;
		case Dir.S:
			_sprite.SetAnim("LEAPDOWN_SW");
			setTopViewRotation(-90f);
			break;
		}
		_sprite.Play(false, false);
		return _curDir;
	}

	public void Update(){
		// At NORMAL_SPEED the factor is 1 and the leap takes 1 second; at FAST_SPEED the factor is
		// 2 and it takes 0.5 seconds.
		float speedFactor = PlayerMover.DEF_SPEED / PlayerMover.NORMAL_SPEED;
		_accumTime += Time.deltaTime * speedFactor;
		Update(_accumTime / _totalTime);
	}

	Vector3 landingPos(){
		return new Vector3(_playerTransform.position.x, _toPos.y, _playerTransform.position.z);
	}

	public void Update(float t){
		switch (_stepStatus){
		case SteppingStatus.STEP:
			// At t 0.7 the player drops to the target height at its current x and z, and that
			// point becomes the start of the walk phase.
			if (t > 0.7f){
				switch (_curDir){
				case Dir.W:
					_sprite.SetAnim("WALK_NW");
					setTopViewRotation(0f);
					_fromPos = landingPos();
					break;
				case Dir.E:
					_sprite.SetAnim("WALK_SE");
					setTopViewRotation(180f);
					_fromPos = landingPos();
					break;
				case Dir.N:
					_sprite.SetAnim("WALK_NE");
					setTopViewRotation(90f);
					_fromPos = landingPos();
					break;
				case Dir.S:
					_sprite.SetAnim("WALK_SW");
					setTopViewRotation(-90f);
					_fromPos = landingPos();
					break;
				}
				_playerTransform.position = _fromPos;
				_sprite.Play(true);
				_stepStatus = SteppingStatus.WALK;
			}else if (t > 0.3f){
				// The curve gets its own 0 to 1 parameter over t 0.3 to 0.7, while the lerp toward
				// the target uses t itself.
				float y = getPosY(_fromPos.y, _toPos.y, (t - 0.3f) / (0.7f - 0.3f));
				_playerTransform.position = Vector3.Lerp(_fromPos, new Vector3(_toPos.x, y, _toPos.z), t);
			}
			break;
		case SteppingStatus.WALK:
			// The landing walk runs from the landing point to the target from t 0.7 to 1.
			if (t >= 1f){
				_playerTransform.position = _toPos;
				if (_onFinish != null){
					_onFinish.Invoke(this);
					_onFinish = null;
				}
			}else{
				_playerTransform.position = Vector3.Lerp(_fromPos, _toPos, (t - 0.7f) / (1f - 0.7f));
			}
			break;
		}
	}

	float getPosY(float fromPos, float toPos, float t){
		// Five segments of width 0.2. For a drop from y 39 to 0, t 0.5 lies halfway through
		// segment 2, so Lerp(0.3, 0.2, 0.5) = 0.25 gives 39 + 0.25 * 39 = 48.75.
		float step = 1f / (ypos.Length - 1);
		for (int i = 0; i < ypos.Length - 1; i++){
			// Segment i covers t from i * step to (i + 1) * step.
			if (t < (i + 1) * step)
				return fromPos + (fromPos - toPos) * Mathf.Lerp(ypos[i], ypos[i + 1], (t - i * step) / step);
		}
		return toPos;
	}
}
