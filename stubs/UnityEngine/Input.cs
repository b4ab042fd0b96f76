// Stand-in for the Unity 3.x engine's Input: the host sets the mouse, its buttons, the keys and
// the touches; Down and Up are true in the one frame in which the state changed.
// Input.mousePosition has its origin bottom-left, as in Unity.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public float deltaTime;
		public int tapCount;
	}

	public static class Input {
		static Vector3 _mouse;
		static readonly bool[] _buttons = new bool[3], _prevButtons = new bool[3], _frameButtons = new bool[3];
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _prevKeys = new HashSet<KeyCode>(), _frameKeys = new HashSet<KeyCode>();
		static Touch[] _touches = new Touch[0], _frameTouches = new Touch[0];

		// --- The host's side ---
		/// <summary>Moves the mouse; screen pixels, origin bottom-left.</summary>
		public static void SetMousePosition(float x, float y) { _mouse = new Vector3(x, y, 0); }
		public static void SetMouseButton(int button, bool down) { _buttons[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) _keys.Add(key); else _keys.Remove(key); }
		public static void SetTouches(Touch[] touches) { _touches = touches ?? new Touch[0]; }

		internal static void ResetState() {
			_mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) _buttons[i] = _prevButtons[i] = _frameButtons[i] = false;
			_keys.Clear(); _prevKeys.Clear(); _frameKeys.Clear();
			_touches = _frameTouches = new Touch[0];
		}

		internal static void NextFrame() {
			for (int i = 0; i < 3; i++) { _prevButtons[i] = _frameButtons[i]; _frameButtons[i] = _buttons[i]; }
			_prevKeys.Clear(); _prevKeys.UnionWith(_frameKeys);
			_frameKeys.Clear(); _frameKeys.UnionWith(_keys);
			_frameTouches = (Touch[])_touches.Clone();
		}

		internal static Vector2 GUIMousePosition() { return new Vector2(_mouse.x, Screen.height - _mouse.y); }

		// --- The game's side ---
		public static Vector3 mousePosition { get { return _mouse; } }
		/// <summary>
		/// Only buttons 0 to 2 are kept, so a higher index throws IndexOutOfRangeException, where
		/// Unity also reads extra mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return _frameButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return _frameButtons[button] && !_prevButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !_frameButtons[button] && _prevButtons[button]; }
		/// <summary>
		/// Keys and mouse buttons are kept apart here, so GetKey(KeyCode.Mouse0) is true only after
		/// SetKey(KeyCode.Mouse0); in Unity it reports the left button.
		/// </summary>
		public static bool GetKey(KeyCode key) { return _frameKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _frameKeys.Contains(key) && !_prevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !_frameKeys.Contains(key) && _prevKeys.Contains(key); }
		public static bool anyKeyDown {
			get {
				foreach (KeyCode k in _frameKeys) if (!_prevKeys.Contains(k)) return true;
				for (int i = 0; i < 3; i++) if (GetMouseButtonDown(i)) return true;
				return false;
			}
		}
		public static int touchCount { get { return _frameTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])_frameTouches.Clone(); } }
		public static Touch GetTouch(int i) { return _frameTouches[i]; }
	}
}
