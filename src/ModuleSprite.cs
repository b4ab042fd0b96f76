/*
 * Plays sprite animations on a GameObject by swapping the shared mesh of its MeshFilter.
 * reloadSprite gets a ModuleSpriteEntity from ModuleSpriteEntityManager by spriteName, shows the
 * mesh of frame 0, and may start the default animation. SetAnim chooses an animation and Play
 * starts it. While the application runs, Update adds up scaled milliseconds and steps through the
 * animation's frames. On each frame it sets the sign of localScale from the frame's flip flags and
 * offsets localPosition from the position captured at reload. A finish callback fires when
 * playback stops at the end.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ModuleSprite : MonoBehaviour {
	public delegate void SpriteEventHandler(object sender, string animName);
    /// <summary>
    /// Cleared just before it fires and on every Play with a callback, so a handler runs at most
    /// once per play, and a handler may register the next one with Play.
    /// </summary>
    public event ModuleSprite.SpriteEventHandler EventFinishAnimation;

	public string spriteName;
	public string spriteDefAnim;
	public bool spriteAnimAutoStart;
	
	/// <summary>
	/// Inspector switch. Update clears it, stops playback and reloads the sprite. Because the
	/// component also runs in edit mode, this works outside play mode too.
	/// </summary>
	public bool reloadNow = false;
	
	private ModuleSpriteEntity _mse;
	private Texture _currentTexture = null;
	private ModuleSpriteEntity.Module _currentModule;
	private ModuleSpriteEntity.Frame _currentFrame;
	private ModuleSpriteEntity.FrameModule _currentFM;
	private ModuleSpriteEntity.Anim _currentAnim;
	private int[] _moduleMap;
	/// <summary>
	/// Milliseconds spent on the current frame, scaled by accelSpeed. Update wraps this value by
	/// the frame's duration.
	/// </summary>
	private float _accumTime = 0f;
	/// <summary>
	/// After a reload this is -1, which means no animation is chosen, and Update does nothing until
	/// SetAnim sets it to 0.
	/// </summary>
	private int _currentFrameIndex = 0;
	
	private bool _isPlaying = false;
	private bool _isLooping = false;
	private bool _resetOnFinish = false;
	
	private ModuleSpriteEntity.TransformFlag _transformFlag;
	private bool _isDrawingCenterPos;
	private Color _centerPosLineColor = Color.red;
	private bool _fixedTexture = false;
	
	/// <summary>
	/// Fraction of the current frame's duration that has already passed, between 0 and 1, set on
	/// each Update while playing.
	/// </summary>
	private float _kParameter = 0f;
	private float _startAngle;
	private float _toAngle;
	private float _toAngleOriginal = 0f;
	private float _toAngleMaxTime = 0f;
	private float _toAngleAccumTime = 0f;
	
	/// <summary>
	/// Multiplier on elapsed time: 2 plays twice as fast and 0 freezes the animation.
	/// </summary>
	public float accelSpeed = 1f;
	/// <summary>
	/// Milliseconds per unit of an AnimFrame's Time. At the default of 80, a frame with Time 2
	/// lasts 160 ms.
	/// </summary>
	private float _timePerFrame = 80f;
	
	private Vector3 _originalPosition;

	void Start ()
	{
		// With no sprite name nothing is loaded, and the component stays idle until reloadSprite
		// or SetModuleSpriteEntity is called.
		if (spriteName == string.Empty) {
			return;
		}
		reloadSprite();
	}
	
	void Update ()
	{
		if (reloadNow) {
			reloadNow = false;
			_isPlaying = false;
			reloadSprite();
		}
		
		if (Application.isPlaying) {
			if (_isPlaying) {
				if (_currentAnim == null || _currentFrameIndex == -1) {
					return;
				}
				
				// deltaTime is in seconds, so it is multiplied by 1000 to match the millisecond
				// scale of Time × _timePerFrame.
				_accumTime += Time.deltaTime * 1000f * accelSpeed;

				if (_accumTime > _currentAnim.FrameList[_currentFrameIndex].Time*_timePerFrame) {
					// A frame with Time 0 has zero duration, so any elapsed time passes it. Such a
					// frame works as an end marker: it stops playback and fires the callback, even
					// when looping.
					if (_currentAnim.FrameList[_currentFrameIndex].Time == 0) {
						_kParameter = 0f;
						Stop();

						if (EventFinishAnimation != null) {
							SpriteEventHandler cb = EventFinishAnimation;
							EventFinishAnimation = null;
                        	cb(this, _currentAnim.Name);
                    	}
					} else {
						// Carries the excess time into the next frame. Example: duration 160 and
						// accumulated 170 leave 10, giving k = 10/160 = 0.0625.
						_accumTime %= (_currentAnim.FrameList[_currentFrameIndex].Time*_timePerFrame);
						_kParameter = _accumTime / (_currentAnim.FrameList[_currentFrameIndex].Time*_timePerFrame);
					
						// On the last frame, looping wraps back to 0. Otherwise playback stops on
						// the last frame, or on frame 0 with resetOnFinish, and the callback
						// fires; the rest of this Update still shows that frame.
						if (_currentFrameIndex == (_currentAnim.FrameList.Length-1)) {
							if (_isLooping) {
								_currentFrameIndex = 0;
							}
							else {
								if (_resetOnFinish) {
									_currentFrameIndex = 0;	
								}						
								Stop();
								if (EventFinishAnimation != null) {
									SpriteEventHandler cb = EventFinishAnimation;
									EventFinishAnimation = null;
                                	cb(this, _currentAnim.Name);
                            	}
							}
						}
						else {
							_currentFrameIndex++;
						}
					}
				}
				else {
					_kParameter = _accumTime / (_currentAnim.FrameList[_currentFrameIndex].Time*_timePerFrame);
				}
				
				// Sets the sign of localScale from the frame's flags instead of toggling it, so
				// the result does not depend on the previous frame. It also overrides FlipX and
				// FlipY calls made during playback.
				if ((_currentAnim.FrameList[_currentFrameIndex].Flags & ModuleSpriteEntity.TransformFlag.FlipX) == ModuleSpriteEntity.TransformFlag.FlipX) {
					if (this.gameObject.transform.localScale.x > 0) {
						this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x*-1, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
					}
				}
				else {
					if (this.gameObject.transform.localScale.x < 0) {
						this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x*-1, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
					}
				}
				if ((_currentAnim.FrameList[_currentFrameIndex].Flags & ModuleSpriteEntity.TransformFlag.FlipY) == ModuleSpriteEntity.TransformFlag.FlipY) {
					if (this.gameObject.transform.localScale.y > 0) {
						this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y*-1, this.gameObject.transform.localScale.z);
					}
				}
				else {
					if (this.gameObject.transform.localScale.y < 0) {
						this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y*-1, this.gameObject.transform.localScale.z);
					}
				}

				MeshFilter mf = this.gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
				// An anim frame whose frame id was not found when the anim was built has
				// FrameIndex -1. It is logged, and the mesh and position are left as they were.
				if (_currentAnim.FrameList[_currentFrameIndex].FrameIndex == -1) {
					Debug.Log(string.Format("[ERROR] Cur Frame Index: {0} returns -1 frameIndex (anim: {1})", _currentFrameIndex, _currentAnim.Name));
					return;
				}
				mf.sharedMesh = _mse.GetMeshOfFrame(_currentAnim.FrameList[_currentFrameIndex].FrameIndex);
				// Rewritten every frame while playing: Ox shifts along x and Oy along z from the
				// base captured at reload, so moving the object during playback is overwritten.
				this.gameObject.transform.localPosition = new Vector3(_originalPosition.x + _currentAnim.FrameList[_currentFrameIndex].Ox, _originalPosition.y, _originalPosition.z + _currentAnim.FrameList[_currentFrameIndex].Oy);
			}
		}
	}
	
	/// <summary>
	/// Needs a MeshFilter on the same GameObject, and changes nothing if the manager returns no
	/// entity. The frame index is reset to -1, so nothing animates until SetAnim runs, except when
	/// spriteDefAnim is non-empty; that animation then starts looping.
	/// </summary>
	public void reloadSprite() {
		_mse = ModuleSpriteEntityManager.LoadAuroraSprite(spriteName);
		if (_mse != null) {
			_currentModule = _mse.GetModuleByIndex(0);
			_currentFrameIndex = -1;
			_fixedTexture = false;
			_toAngleMaxTime = 0f;
			_toAngleOriginal = float.MinValue;
			
			if (!_fixedTexture) {
				_currentTexture = _mse.GetTexture(_currentModule.ImageNum);
				if (_currentTexture == null) {
					Debug.Log("_currentTexture is null");
				}
			}
			_currentFrame = _mse.GetFrameByIndex(0);
			_currentFM = _currentFrame.ModuleList[0];
			
			_originalPosition = this.gameObject.transform.localPosition;
			
			MeshFilter mf = this.gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
			mf.sharedMesh = _mse.GetMeshOfFrame(0);
			if (mf.sharedMesh == null) {
				Debug.Log("mf.sharedMesh is null");	
			}
			
			if (spriteDefAnim != string.Empty) {
				SetAnim(spriteDefAnim);
				Play(true);
			}
		}
	}
	
	/// <summary>
	/// Installs an entity that is already built without touching the mesh, the position or the
	/// default animation, so _originalPosition keeps its earlier value.
	/// </summary>
	public void SetModuleSpriteEntity(ModuleSpriteEntity mse) {
		this.spriteName = mse.Name;
		_mse = mse;
		_currentModule = _mse.GetModuleByIndex(0);
		_currentFrameIndex = -1;
		_fixedTexture = false;
		_toAngleMaxTime = 0f;
		_toAngleOriginal = float.MinValue;
		
		if (!_fixedTexture) {
			_currentTexture = _mse.GetTexture(_currentModule.ImageNum);
		}
		_currentFrame = _mse.GetFrameByIndex(0);
		_currentFM = _currentFrame.ModuleList[0];
	}
	
	/// <summary>
	/// Resolves the module number through the module map when one is set. Only image modules change
	/// the current texture; size-only modules leave it as it is.
	/// </summary>
	public void DrawModule(int num, ModuleSpriteEntity.TransformFlag moduleFlag, ModuleSpriteEntity.TransformFlag frameFlag) {		
		if (_moduleMap == null) {
			_currentModule = _mse.GetModuleByIndex(num);
		}
		else {
			_currentModule = _mse.GetModuleByIndex(_moduleMap[num]);
		}
		
		if (_currentModule.Type != ModuleSpriteEntity.ModuleType.Image) {
			return;
		}
		
		if (!_fixedTexture) {
			_currentTexture = _mse.GetTexture(_currentModule.ImageNum);
		}
	}
	
	/// <summary>
	/// Toggles the sign of x on each call. While an animation plays, Update resets the sign from
	/// the frame flags.
	/// </summary>
	public void FlipX() {
		this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x*-1, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
	}
	
	public void FlipY() {
		this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y*-1, this.gameObject.transform.localScale.z);
	}
	
	/// <summary>
	/// Replaces only the z Euler angle, in degrees, and keeps x and y.
	/// </summary>
	public void Rotate(float degAngle) {
		this.gameObject.transform.localRotation = Quaternion.Euler(this.gameObject.transform.localRotation.eulerAngles.x, this.gameObject.transform.localRotation.eulerAngles.y, degAngle);
	}
	
	/// <summary>
	/// Loads the sprite on first use. An unknown name leaves _currentAnim null, so Update does
	/// nothing. A known name with frames resets to frame 0 with zero elapsed time but does not
	/// start playback.
	/// </summary>
	public bool SetAnim(string animName) {
		if (_mse == null) {
			reloadSprite();
		}
		_currentAnim = _mse.GetAnimByName(animName);
		if (_currentAnim == null) {
			return false;
		}
		
		if (_currentAnim.FrameList.Length == 0) {
			return false;
		}
		
		_currentFrameIndex = 0;
		_accumTime = 0f;
		
		return true;
	}
	
	/// <summary>
	/// Returns true without restarting when the name already matches, so the running animation
	/// keeps its timing; otherwise, also when no animation is set yet, it sets the animation.
	/// </summary>
	public bool SetAnimIfNotCur(string animName) {
		if (_currentAnim == null || _currentAnim.Name != animName) {
			return SetAnim(animName);
		}

		return true;
	}
	
	/// <summary>
	/// Resets only the index; elapsed time and the playing state are kept.
	/// </summary>
	public void ResetAnim() {
		_currentFrameIndex = 0;
	}
	
	public void Play() {
		Play(false);
	}

	public void Play(bool loop) {
		Play(loop, false);
	}
	
	public void Play(bool loop, bool resetOnFinish) {
		_isPlaying = true;
		_isLooping = loop;
		_resetOnFinish = resetOnFinish;
	}

	/// <summary>
	/// Replaces any registered handlers with cbFn instead of adding it to them.
	/// </summary>
	public void Play(bool loop, bool resetOnFinish, SpriteEventHandler cbFn) {
		EventFinishAnimation = null;
		EventFinishAnimation += cbFn;
		Play(loop, resetOnFinish);
	}
	
	public void Stop() {
		_isPlaying = false;
	}
	
	public ModuleSpriteEntity GetMSE() {
		return _mse;	
	}

	public float TimePerFrame {
		get { return _timePerFrame; }
		set { _timePerFrame = value; }
	}
}
