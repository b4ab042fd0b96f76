/*
 * Moves the player along a path of points or straight toward one point, and plays the animations
 * and sounds for walking, climbing, leaping down and idling. MoveTo or MoveStraightTo starts a
 * move. FixedUpdate then advances node by node and hands any pair of nodes whose heights differ by
 * at least CRATE_HEIGHT to PlayerStepUp or PlayerStepDown, which call OnFinishStep when the step
 * lands. goalReached, _path, _curNode and _moveType are shared by FixedUpdate, OnFinishStep and
 * the public methods. Every end of a move goes through notifyGoalReached, and isoView picks which
 * of two child sprites the animation calls use.
 */
using UnityEngine;

public class PlayerMover : MonoBehaviour {
	public const float NORMAL_SPEED = 150f;
	public const float FAST_SPEED = 300f;
	/// <summary>
	/// Smallest height gap between two consecutive path points that turns a move into a climb or a
	/// leap instead of a walk; going from y 0 to y 39 climbs, while going from 0 to 20 walks.
	/// </summary>
	public const float CRATE_HEIGHT = 39f;

	public const string AA_STAND_SW = "STAND_SW";
	public const string AA_STAND_NE = "STAND_NE";
	public const string AA_STAND_SE = "STAND_SE";
	public const string AA_STAND_NW = "STAND_NW";
	public const string AA_WALK_SW = "WALK_SW";
	public const string AA_WALK_NE = "WALK_NE";
	public const string AA_WALK_SE = "WALK_SE";
	public const string AA_WALK_NW = "WALK_NW";
	public const string AA_IDLE_SW_1 = "IDLE_SW_1";
	public const string AA_IDLE_NE_1 = "IDLE_NE_1";
	public const string AA_IDLE_SE_1 = "IDLE_SE_1";
	public const string AA_IDLE_NW_1 = "IDLE_NW_1";
	public const string AA_IDLE_SW_2 = "IDLE_SW_1";
	public const string AA_IDLE_NE_2 = "IDLE_NE_1";
	public const string AA_IDLE_SE_2 = "IDLE_SE_1";
	public const string AA_IDLE_NW_2 = "IDLE_NW_1";
	public const string AA_BREATH_SW = "IDLE_SW_1";
	public const string AA_BREATH_NE = "IDLE_NE_1";
	public const string AA_BREATH_SE = "IDLE_SE_1";
	public const string AA_BREATH_NW = "IDLE_NW_1";
	public const string AA_CLIMB_SW = "CLIMB_SW";
	public const string AA_CLIMB_NE = "CLIMB_NE";
	public const string AA_CLIMB_SE = "CLIMB_SE";
	public const string AA_CLIMB_NW = "CLIMB_NW";
	public const string AA_FALL_SW = "FALL_SW";
	public const string AA_FALL_NE = "FALL_NE";
	public const string AA_FALL_SE = "FALL_SE";
	public const string AA_FALL_NW = "FALL_NW";
	public const string AA_LEAPDOWN_SW = "LEAPDOWN_SW";
	public const string AA_LEAPDOWN_NE = "LEAPDOWN_NE";
	public const string AA_LEAPDOWN_SE = "LEAPDOWN_SE";
	public const string AA_LEAPDOWN_NW = "LEAPDOWN_NW";
	public const string AA_IDLE_SCRATCH = "IDLE_SCRATCH";
	public const string AA_IDLE_SLEEP = "SLEEP";
	public const string AA_IDLE_GNAW = "GNAW";

	public const int ANM_IDLE = 0;
	public const int ANM_STAND = 1;
	public const int ANM_WALK = 2;
	public const int ANM_CLIMB = 3;
	public const int ANM_FALL = 4;

	/// <summary>
	/// Static, so SetSpeed changes it for every PlayerMover and also for the step helpers, which
	/// scale their timing by DEF_SPEED / NORMAL_SPEED.
	/// </summary>
	public static float DEF_SPEED = NORMAL_SPEED;

	private float speed;
	/// <summary>
	/// Unit vector toward _movingToPoint, set by headTo and re-aimed by isCurrentNodeReached after
	/// the player overshoots.
	/// </summary>
	public Vector3 _translationDir;
	private GameObject shadow;
	private Vector3 _movingToPoint;
	/// <summary>
	/// Index of the path point being approached; a step always runs between _path[_curNode - 1] and
	/// _path[_curNode].
	/// </summary>
	private int _curNode;
	private Vector3[] _path;
	private EventNotification _reachGoalNotification;
	private bool goalReached;
	private Vector3 destTilePos;
	private Transform _playerTransform;
	private ModuleSprite _sprite;
	private ModuleSprite _spriteTV;
	private PlayerStepUp _stepUp;
	private PlayerStepDown _stepDown;
	private MoveType _moveType;
	private Dir _curMovingDir;
	/// <summary>
	/// Set by OnFinishStep so that the next step's Enter runs in the following FixedUpdate, not
	/// inside the finishing step's callback.
	/// </summary>
	private bool _callEnter;
	/// <summary>
	/// Id of the snore or scratch sound started by PerformGesture, or -1 when none plays;
	/// stopIdleSounds stops it before a move.
	/// </summary>
	private int idleSound = -1;
	private bool isoView = true;
	/// <summary>
	/// Last XZ distance to the target, shared by isCurrentNodeReached and the straight-move branch
	/// to tell when the distance starts growing.
	/// </summary>
	private float prevDistance = float.MaxValue;

	void Start(){
		speed = 0f;
		goalReached = true;
		_playerTransform = gameObject.transform;
		// Both views are child sprites found by name; the iso sprite starts visible and the
		// top-view sprite hidden.
		_sprite = transform.FindChild("dude-hd").GetComponent<ModuleSprite>();
		_spriteTV = transform.FindChild("dude-hd-top").GetComponent<ModuleSprite>();
		_sprite.gameObject.active = true;
		_spriteTV.gameObject.active = false;
		_stepUp = new PlayerStepUp(_playerTransform, _sprite, _spriteTV);
		_stepDown = new PlayerStepDown(_playerTransform, _sprite, _spriteTV);
		_moveType = MoveType.IDLE;

		// The shadow is found by name among all child Transforms, and the last match wins; steps
		// hide it and OnFinishStep shows it again.
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < children.Length; i++){
			if (children[i].name == "shadow")
				shadow = (children[i] as Transform).gameObject;
		}
		// GoBreath returns early without _sprite, so it has to come after the lookups.
		GoBreath();
	}

	void FixedUpdate(){
		// Once a move has ended nothing runs here. Time.deltaTime read inside FixedUpdate is the
		// fixed step length.
		if (goalReached) return;

		switch (_moveType){
		case MoveType.IDLE:
		case MoveType.WALK_OVER_PLANE:
			if (_path != null){
				// When the current point is within reach, the next point's height is compared with
				// the previous one's to choose a climb, a leap down or a flat walk.
				if (isCurrentNodeReached()){
					_curNode++;
					if (_curNode < _path.Length){
						if (isStepingUp(_path[_curNode - 1].y, _path[_curNode].y)){
							_curMovingDir = _stepUp.Enter(_path[_curNode - 1], _path[_curNode], new EventNotification(OnFinishStep));
							_moveType = MoveType.STEP_UP;
							playStepSound();
							shadow.renderer.enabled = false;
						}else if (isStepingDown(_path[_curNode - 1].y, _path[_curNode].y)){
							_curMovingDir = _stepDown.Enter(_path[_curNode - 1], _path[_curNode], new EventNotification(OnFinishStep));
							_moveType = MoveType.STEP_DOWN;
							playStepSound();
							shadow.renderer.enabled = false;
						}else{
							// A flat segment plays a walk sound and animation and re-aims at the
							// next point, and a pending walk cancel can end the move at this node.
							walkOverPlane(_path[_curNode - 1], _path[_curNode]);
							headTo(_path[_curNode]);
							onCellChange();
						}
					}else{
						// Past the last point the player is snapped onto it, so the leftover
						// distance of under 5 units disappears; then the move ends and the path is
						// dropped.
						if (!goalReached){
							speed = 0f;
							goalReached = true;
							Vector3 last = _path[_curNode - 1];
							_playerTransform.position = new Vector3(last.x, last.y, last.z);
							GoBreath();
							_path = null;
							notifyGoalReached();
						}
					}
				}else{
					_playerTransform.position = _playerTransform.position + _translationDir * speed * Time.deltaTime;
				}
			}else{
				// No path: the player keeps moving at half of DEF_SPEED, replacing the speed
				// MoveStraightTo set, while the XZ distance shrinks or stays equal. On the first
				// frame it grows, the target has been passed and the move ends where the player
				// stands.
				float dist = Vector3Util.DistanceXZ(_playerTransform.position, _movingToPoint);
				if (prevDistance >= dist){
					speed = DEF_SPEED / 2f;
					_playerTransform.position = _playerTransform.position + _translationDir * speed * Time.deltaTime;
					prevDistance = dist;
				}else if (!goalReached){
					speed = 0f;
					goalReached = true;
					GoBreath();
					notifyGoalReached();
				}
			}
			break;
		case MoveType.STEP_UP:
			// Enter runs one FixedUpdate after OnFinishStep asked for it, so its finish handler is
			// added only after the helper has cleared the previous one.
			if (_callEnter){
				_curMovingDir = _stepUp.Enter(_path[_curNode - 1], _path[_curNode], new EventNotification(OnFinishStep));
				_callEnter = false;
			}
			_stepUp.Update();
			break;
		case MoveType.STEP_DOWN:
			if (_callEnter){
				if (_path == null) Debug.Log("path is null");
				_curMovingDir = _stepDown.Enter(_path[_curNode - 1], _path[_curNode], new EventNotification(OnFinishStep));
				_callEnter = false;
			}
			_stepDown.Update();
			break;
		}
	}

	bool isStepingUp(float h1, float h2){
		return h2 - h1 >= CRATE_HEIGHT;
	}

	bool isStepingDown(float h1, float h2){
		return h1 - h2 >= CRATE_HEIGHT;
	}

	void playStepSound(){
		// With int arguments Random.Range excludes its upper bound, so this yields 0 or 1 and
		// picks SND_JUMP1 or the sound id right after it.
		float rnd = Random.Range(0, 2);
		SoundManager.PlaySound(SoundList.SND_JUMP1 + (int)Mathf.Floor(rnd));
	}

	void headTo(Vector3 point){
		_movingToPoint = point;
		// The direction is taken from the current position, not from the previous point, and
		// includes any height difference.
		_translationDir = _movingToPoint - gameObject.transform.position;
		_translationDir.Normalize();
	}

	void notifyGoalReached(){
		if (_reachGoalNotification != null){
			// Cleared before the call, so a move that the callback starts keeps its own notification.
			EventNotification notification = _reachGoalNotification;
			_reachGoalNotification = null;
			notification.Invoke(this);
		}
	}

	/// <summary>
	/// Called by PlayerStepUp or PlayerStepDown when a step has landed. It moves on to the next
	/// point as FixedUpdate does, except that a further step is only flagged through _callEnter.
	/// </summary>
	void OnFinishStep(object sender){
		if (_path == null) Debug.Log("path is NULL");

		shadow.renderer.enabled = true;
		_moveType = MoveType.IDLE;
		_curNode++;
		if (_path != null && _curNode < _path.Length){
			GoIdle();
			if (isStepingUp(_path[_curNode - 1].y, _path[_curNode].y)){
				_callEnter = true;
				_moveType = MoveType.STEP_UP;
				playStepSound();
				shadow.renderer.enabled = false;
			}else if (isStepingDown(_path[_curNode - 1].y, _path[_curNode].y)){
				_callEnter = true;
				_moveType = MoveType.STEP_DOWN;
				playStepSound();
				shadow.renderer.enabled = false;
			}else{
				walkOverPlane(_path[_curNode - 1], _path[_curNode]);
				headTo(_path[_curNode]);
			}
		}else{
			// No point is left, so the move ends where the step helper put the player; this path
			// uses GoIdle rather than GoBreath.
			speed = 0f;
			goalReached = true;
			_path = null;
			GoIdle();
			notifyGoalReached();
		}
		// A walk cancel and a pending undo are checked after every finished step, the last one
		// included.
		onCellChange();
		UndoManager.UndoIfPending();
	}

	void setTopViewRotation(float angle){
		_spriteTV.transform.localRotation = Quaternion.Euler(new Vector3(90f, angle, 0f));
	}

	void playWalkAnim(){
		// Each grid direction maps to a diagonal iso animation (W to NW, E to SE, N to NE, S to
		// SW) and to a top-view rotation.
		switch (_curMovingDir){
		case Dir.W:
			_sprite.SetAnimIfNotCur(AA_WALK_NW);
			setTopViewRotation(0f);
			break;
		case Dir.E:
			_sprite.SetAnimIfNotCur(AA_WALK_SE);
			setTopViewRotation(180f);
			break;
		case Dir.N:
			_sprite.SetAnimIfNotCur(AA_WALK_NE);
			setTopViewRotation(90f);
			break;
		case Dir.S:
			_sprite.SetAnimIfNotCur(AA_WALK_SW);
			setTopViewRotation(-90f);
			break;
		}
		if (isoView){
			_sprite.Play(true);
		}else{
			_spriteTV.SetAnimIfNotCur("walk");
			_spriteTV.Play(true);
		}
	}

	void walkOverPlane(Vector3 from, Vector3 to){
		float rnd = Random.Range(0, 4);
		SoundManager.PlaySound(SoundList.SND_WALK_GRASS1 + (int)Mathf.Floor(rnd));
		_curMovingDir = MoveUtil.GetDirection(from, to);
		playWalkAnim();
	}

	/// <summary>
	/// Ends the move at this node when input asks for it: the flag is reset and the notification
	/// fires. _path is kept, but goalReached stops FixedUpdate from using it.
	/// </summary>
	void onCellChange(){
		if (InputStateManager.ShouldCancelWalk()){
			InputStateManager.ResetCancelWalk();
			speed = 0f;
			goalReached = true;
			GoBreath();
			_moveType = MoveType.IDLE;
			_callEnter = false;
			notifyGoalReached();
		}
	}

	void setIdleAnim(){
		switch (_curMovingDir){
		case Dir.W: _sprite.SetAnim(AA_IDLE_NW_1); break;
		case Dir.E: _sprite.SetAnim(AA_IDLE_SE_1); break;
		case Dir.N: _sprite.SetAnim(AA_IDLE_NE_1); break;
		case Dir.S: _sprite.SetAnim(AA_IDLE_SW_1); break;
		}
	}

	/// <summary>
	/// Unlike GoBreath, this passes OnIdleFinish as the handler, which falls back to GoBreath when
	/// the animation ends.
	/// </summary>
	public void GoIdle(){
		if (isoView){
			setIdleAnim();
			_sprite.Play(false, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
		}else{
			_spriteTV.SetAnim("idle");
			_spriteTV.Play(false, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
		}
	}

	public void PerformGesture(){
		if (isoView){
			// With ints this yields 1 to 9. Values 1 to 4 (4 in 9) play the plain idle, 5 to 6
			// gnaw on HD screens and sleep otherwise, 7 to 8 sleep with a snore, and 9 scratches.
			// Only the last two keep a sound id.
			float rnd = Random.Range(1, 10);
			if (rnd < 5f){
				_sprite.SetAnim(AA_IDLE_SW_1);
				_sprite.Play(false, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
				idleSound = -1;
			}else if (rnd < 7f){
				if (ConfigParams.ScreenIsHD())
					_sprite.SetAnim(AA_IDLE_GNAW);
				else
					_sprite.SetAnim(AA_IDLE_SLEEP);
				_sprite.Play(false, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
				idleSound = -1;
			}else if (rnd < 9f){
				_sprite.SetAnim(AA_IDLE_SLEEP);
				_sprite.Play(true, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
				idleSound = SoundManager.PlaySound(SoundList.SND_SNORE);
			}else{
				_sprite.SetAnim(AA_IDLE_SCRATCH);
				_sprite.Play(true, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
				idleSound = SoundManager.PlaySound(SoundList.SND_SCRATCH);
			}
		}else{
			_spriteTV.SetAnim("idle");
			_spriteTV.Play(true, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
		}
	}

	public void StopIdle(){
		GoBreath();
	}

	void OnIdleFinish(object sender, string animName){
		GoBreath();
	}

	public void GoBreath(){
		// Returns early until Start has found the sprite.
		if (_sprite == null) return;

		if (isoView){
			setIdleAnim();
			_sprite.Play(true);
		}else{
			_spriteTV.SetAnim("idle");
			_spriteTV.Play(true, true, new ModuleSprite.SpriteEventHandler(OnIdleFinish));
		}
	}

	public void MoveTo(Vector3[] pnts, EventNotification notification){
		// A snore or scratch sound is stopped first, and the notification fires once, when the
		// move ends or is cancelled.
		stopIdleSounds();
		_reachGoalNotification = notification;
		MoveTo(pnts);
		speed = DEF_SPEED;
	}

	/// <summary>
	/// Clearing _path sends FixedUpdate into its straight-move branch. prevDistance starts at the
	/// current distance, so the first frame counts as approaching.
	/// </summary>
	public void MoveStraightTo(Vector3 pos, float spd){
		stopIdleSounds();
		_curMovingDir = MoveUtil.GetDirection(_playerTransform.position, pos);
		playWalkAnim();
		goalReached = false;
		_path = null;
		headTo(pos);
		prevDistance = Vector3Util.DistanceXZ(_playerTransform.position, _movingToPoint);
		speed = spd;
	}

	public void MoveStraightTo(Vector3 pos){
		MoveStraightTo(pos, DEF_SPEED);
	}

	public void MoveStraightTo(Vector3 pos, EventNotification notification){
		_reachGoalNotification = notification;
		MoveStraightTo(pos);
	}

	void stopIdleSounds(){
		if (idleSound != -1){
			SoundManager.StopSound(idleSound);
			idleSound = -1;
		}
	}

	public bool MoveTo(Vector3 pnt, EventNotification notification){
		stopIdleSounds();
		speed = DEF_SPEED;
		// StopIdle runs before the path is looked up, so even a request with no path ends a
		// gesture.
		StopIdle();
		// Returns false and leaves the player idle when TileManager finds no path; the
		// notification is kept only for a move that starts.
		Vector3[] solution = TileManager.GetSolution(pnt);
		if (solution != null){
			_reachGoalNotification = notification;
			MoveTo(solution);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The player always heads first for _path[0] from where it stands; heights are compared only
	/// once that point is reached and _curNode becomes 1.
	/// </summary>
	void MoveTo(Vector3[] pnts){
		goalReached = false;
		_path = pnts;
		speed = DEF_SPEED;
		StopIdle();
		_curNode = 0;
		// An empty path heads for where the player stands, so the next FixedUpdate ends the move at once.
		if (_curNode == _path.Length)
			_path = new Vector3[]{ transform.position };
		headTo(_path[_curNode]);
	}

	/// <summary>
	/// Drops the path but leaves goalReached as it is. During a flat walk, FixedUpdate then runs
	/// its no-path branch toward the current target and ends the move there, firing the
	/// notification that Stop(notification) stores.
	/// </summary>
	public void Stop(){
		_path = null;
		speed = 0f;
	}

	public void Stop(EventNotification notification){
		_reachGoalNotification = notification;
		_path = null;
		speed = 0f;
	}

	/// <summary>
	/// Only XZ distance is measured, so a height difference never blocks reaching a point. If the
	/// distance grew since the last call, the point was passed and the direction is re-aimed at it.
	/// A point within 5 units counts as reached.
	/// </summary>
	bool isCurrentNodeReached(){
		float dist = Vector3Util.DistanceXZ(gameObject.transform.position, _movingToPoint);
		if (dist > prevDistance){
			_translationDir = _movingToPoint - gameObject.transform.position;
			_translationDir.Normalize();
		}
		prevDistance = dist;
		return dist < 5f;
	}

	/// <summary>
	/// Writes the static DEF_SPEED, which also sets the pace of PlayerStepUp and PlayerStepDown;
	/// FAST_SPEED makes a step take half the time.
	/// </summary>
	public void SetSpeed(float spd){
		DEF_SPEED = spd;
	}

	public void SwitchToTopView(){
		_sprite.gameObject.active = false;
		_spriteTV.gameObject.active = true;
		isoView = false;
		// GoBreath restarts the idle on whichever sprite is now shown.
		GoBreath();
	}

	public void SwitchToIsoView(){
		// The null checks cover a call before Start has found the sprites.
		if (_sprite != null) _sprite.gameObject.active = true;
		if (_spriteTV != null) _spriteTV.gameObject.active = false;
		isoView = true;
		GoBreath();
	}
}
