// Stand-in for the Unity 3.x engine's immediate-mode GUI: GUI, GUILayout, GUIStyle, GUISkin and
// GUIContent. Nothing is drawn: every Label, Box, Button and DrawTexture of a frame is recorded
// with its screen rect for the host. As in the engine, the first Button under the mouse in the
// frame the button goes down takes the press; it is true in the frame the mouse goes up inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>One item drawn in the frame: its kind (Label, Box, Button, Texture), rect, text, texture and style name.</summary>
	public class GUIRecord {
		public string kind, text, texture, style;
		public Rect rect;
		public int depth;
		public override string ToString() {
			string what = !string.IsNullOrEmpty(text) ? "\"" + text.Replace("\n", "\\n") + "\"" : texture ?? ("[" + style + "]");
			return kind + " " + what + " " + rect;
		}
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum EventType { Repaint, Layout }

	/// <summary>The GUI event OnGUI is running for: each frame a Layout pass, then the pass that draws and takes input.</summary>
	public class Event {
		public EventType type;
		public static Event current = new Event();
	}

	public class GUIContent {
		public string text = "";
		public Texture image;
		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	[Serializable]
	public class GUIStyleState {
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public float fixedWidth, fixedHeight;
		public GUIStyle() {}
		/// <summary>
		/// The copy shares other's six GUIStyleState objects, so changing copy.normal.textColor
		/// also changes other; Unity's copy constructor gives the copy states of its own.
		/// </summary>
		public GUIStyle(GUIStyle other) {
			name = other.name; normal = other.normal; hover = other.hover; active = other.active;
			onNormal = other.onNormal; onHover = other.onHover; onActive = other.onActive;
			fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : ScriptableObject {
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle[] customStyles = new GUIStyle[0];
		readonly Dictionary<string, GUIStyle> _plain = new Dictionary<string, GUIStyle>();

		/// <summary>The style of that name; a plain one of that name when the skin does not hold it.</summary>
		public GUIStyle GetStyle(string styleName) {
			// A name the skin lacks gives no warning here; Unity logs one and returns its error
			// style.
			GUIStyle s = FindStyle(styleName);
			if (s != null) return s;
			if (!_plain.TryGetValue(styleName, out s)) _plain[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
		/// <summary>
		/// Names are compared case-sensitively here, so "Box" does not find box; Unity's lookup
		/// ignores case.
		/// </summary>
		public GUIStyle FindStyle(string styleName) {
			if (box.name == styleName) return box;
			if (label.name == styleName) return label;
			if (button.name == styleName) return button;
			foreach (GUIStyle s in customStyles) if (s != null && s.name == styleName) return s;
			return null;
		}
	}

	public static class GUI {
		static readonly List<GUIRecord> _drawn = new List<GUIRecord>();
		static readonly Stack<Vector2> _groups = new Stack<Vector2>();
		static Vector2 _offset;
		static MonoBehaviour _current;
		static bool _clickUsed, _pressUsed;
		static Rect? _pressed;
		static GUISkin _defaultSkin;
		static GUISkin _skin;

		/// <summary>What was drawn in the last frame, in the order the scripts drew it.</summary>
		public static List<GUIRecord> Drawn { get { return _drawn; } }

		public static GUISkin skin {
			get { if (_skin == null) { if (_defaultSkin == null) _defaultSkin = new GUISkin { name = "default" }; return _defaultSkin; } return _skin; }
			set { _skin = value; }
		}
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth {
			get { return _current != null ? _current._guiDepth : 0; }
			set { if (_current != null) _current._guiDepth = value; }
		}

		internal static void ResetState() { _drawn.Clear(); _groups.Clear(); _offset = Vector2.zero; _current = null; _skin = null; _pressed = null; }

		internal static void RunFrame(List<MonoBehaviour> scripts) {
			_drawn.Clear();
			_clickUsed = _pressUsed = false;
			if (Input.GetMouseButtonDown(0)) _pressed = null;
			List<MonoBehaviour> order = new List<MonoBehaviour>(scripts);
			// Lower depth is in front and takes the input first; ties keep the scripts' order.
			order = new List<MonoBehaviour>(System.Linq.Enumerable.OrderBy(order, m => m._guiDepth));
			foreach (EventType type in new EventType[] { EventType.Layout, EventType.Repaint }) {
				Event.current.type = type;
				foreach (MonoBehaviour m in order) {
					if (m._destroyed || !m.enabled || !m.gameObject._active) continue;
					_current = m;
					_skin = null; color = Color.white; backgroundColor = Color.white; contentColor = Color.white; enabled = true; changed = false;
					_groups.Clear(); _offset = Vector2.zero; _layoutY = 0;
					Engine.Call(m, "OnGUI", null);
				}
			}
			_current = null;
		}

		static Rect Place(Rect r) { return new Rect(r.x + _offset.x, r.y + _offset.y, r.width, r.height); }

		static void Record(string kind, Rect r, string text, Texture tex, GUIStyle style) {
			if (Event.current.type == EventType.Layout) return;
			_drawn.Add(new GUIRecord { kind = kind, rect = Place(r), text = text, texture = tex != null ? tex.name : null,
				style = style != null ? style.name : null, depth = depth });
		}

		public static void Label(Rect r, string text) { Record("Label", r, text, null, skin.label); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, null, style); }
		public static void Label(Rect r, Texture image) { Record("Label", r, null, image, skin.label); }
		public static void Label(Rect r, Texture image, GUIStyle style) { Record("Label", r, null, image, style); }
		public static void Label(Rect r, GUIContent c) { Record("Label", r, c.text, c.image, skin.label); }
		public static void Label(Rect r, GUIContent c, GUIStyle style) { Record("Label", r, c.text, c.image, style); }
		public static void Box(Rect r, string text) { Record("Box", r, text, null, skin.box); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text, null, style); }
		public static void Box(Rect r, Texture image) { Record("Box", r, null, image, skin.box); }
		public static void Box(Rect r, Texture image, GUIStyle style) { Record("Box", r, null, image, style); }
		public static void Box(Rect r, GUIContent c, GUIStyle style) { Record("Box", r, c.text, c.image, style); }

		public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill, true, 0); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DrawTexture(r, image, mode, true, 0); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { DrawTexture(r, image, mode, alphaBlend, 0); }
		/// <summary>
		/// mode, alphaBlend and imageAspect are ignored: the record always holds the whole rect,
		/// where Unity with ScaleToFit draws the texture in a smaller rect inside it.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect) {
			if (image == null) { Debug.LogError("DrawTexture: texture is null"); return; }
			Record("Texture", r, null, image, null);
		}

		public static bool Button(Rect r, string text) { return DoButton(r, text, null, skin.button); }
		public static bool Button(Rect r, string text, GUIStyle style) { return DoButton(r, text, null, style); }
		public static bool Button(Rect r, Texture image) { return DoButton(r, null, image, skin.button); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return DoButton(r, null, image, style); }
		public static bool Button(Rect r, GUIContent c) { return DoButton(r, c.text, c.image, skin.button); }
		public static bool Button(Rect r, GUIContent c, GUIStyle style) { return DoButton(r, c.text, c.image, style); }

		static bool DoButton(Rect r, string text, Texture image, GUIStyle style) {
			Record("Button", r, text, image, style);
			if (Event.current.type == EventType.Layout) return false;
			Rect placed = Place(r);
			if (!_pressUsed && enabled && Input.GetMouseButtonDown(0) && placed.Contains(Input.GUIMousePosition())) { _pressUsed = true; _pressed = placed; }
			if (_clickUsed || !enabled || !Input.GetMouseButtonUp(0) || _pressed != placed) return false;
			if (!placed.Contains(Input.GUIMousePosition())) return false;
			_clickUsed = true;
			return true;
		}

		/// <summary>
		/// Unlike Unity, a group only shifts later rects and clips nothing, so items and buttons
		/// outside it are still recorded and can take the mouse; the style overload draws no
		/// background.
		/// </summary>
		public static void BeginGroup(Rect r) { _groups.Push(_offset); _offset = new Vector2(_offset.x + r.x, _offset.y + r.y); }
		public static void BeginGroup(Rect r, GUIStyle style) { BeginGroup(r); }
		public static void EndGroup() { _offset = _groups.Count > 0 ? _groups.Pop() : Vector2.zero; }

		// GUILayout places items one under another from the top-left corner of the screen.
		internal static float _layoutY;
		/// <summary>
		/// Each option overrides a fixed default size (300x24 for a label, 200x30 for a button)
		/// instead of one measured from the text and style as Unity does, and no spacing is added
		/// between items.
		/// </summary>
		internal static Rect LayoutRect(GUILayoutOption[] options, float w, float h) {
			foreach (GUILayoutOption o in options) { if (o.width >= 0) w = o.width; if (o.height >= 0) h = o.height; }
			Rect r = new Rect(0, _layoutY, w, h);
			_layoutY += h;
			return r;
		}
	}

	public class GUILayoutOption { internal float width = -1, height = -1; }

	public static class GUILayout {
		public static GUILayoutOption Width(float w) { return new GUILayoutOption { width = w }; }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption { height = h }; }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(GUI.LayoutRect(options, 300, 24), text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(GUI.LayoutRect(options, 200, 30), text); }
	}
}
