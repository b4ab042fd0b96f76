/*
 * Fades the screen: FadeIn runs a full-screen texture in alphaColor from opaque to clear, FadeOut
 * from clear to opaque, each over the given seconds (one by default), and then calls back. Nothing
 * is drawn while the screen is clear.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {
	
	private const float DEFAULT_TIME = 1f;
	
	public Color alphaColor = Color.black;
	
	private Texture2D _tex;
	private float _alpha;
	private float _fromAlpha;
	private float _toAlpha;
	private float _time;
	private float _accumTime;
	private bool _fading;
	private FadeDone _onDone;
	
	void Awake () {
		_tex = new Texture2D(1, 1);
		_tex.name = "CameraFade";
		_tex.SetPixel(0, 0, Color.white);
		_tex.Apply();
	}
	
	public void FadeIn(FadeDone onDone) {
		FadeIn(DEFAULT_TIME, onDone);
	}
	
	public void FadeOut(FadeDone onDone) {
		FadeOut(DEFAULT_TIME, onDone);
	}
	
	public void FadeIn(float seconds, FadeDone onDone) {
		startFade(1f, 0f, seconds, onDone);
	}
	
	public void FadeOut(float seconds, FadeDone onDone) {
		startFade(0f, 1f, seconds, onDone);
	}
	
	private void startFade(float from, float to, float seconds, FadeDone onDone) {
		_fromAlpha = from;
		_toAlpha = to;
		_alpha = from;
		_time = seconds;
		_accumTime = 0f;
		_onDone = onDone;
		_fading = true;
	}
	
	void Update () {
		if (!_fading) {
			return;
		}
		_accumTime += Time.deltaTime;
		_alpha = Mathf.Lerp(_fromAlpha, _toAlpha, _accumTime / _time);
		if (_accumTime >= _time) {
			_fading = false;
			// Cleared before the call, so the callback may start another fade.
			FadeDone onDone = _onDone;
			_onDone = null;
			if (onDone != null) {
				onDone();
			}
		}
	}
	
	void OnGUI () {
		if (_alpha <= 0f) {
			return;
		}
		// In front of every other layer of the game's GUI.
		GUI.depth = -100;
		GUI.color = new Color(alphaColor.r, alphaColor.g, alphaColor.b, _alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _tex);
	}
}
