// Stand-in for the Unity 3.x engine player: the object lists, the messages in the engine's order,
// the frame loop, Invoke, Destroy at the end of the frame and scene loading through a loader that
// the host sets. Unity has no such public class; it is the host's way in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Keeps every GameObject and script in lists and drives them. AddComponent creates a
	/// component, fills its serialized fields and sends Awake and OnEnable, but while a scene load
	/// or a clone is in progress _deferAwake holds those messages back until the whole hierarchy
	/// exists. Frame advances the clock and input, starts scripts that are awake and enabled on
	/// active objects (repeating the pass while Start calls create more), sends the per-frame
	/// messages, runs due Invoke calls and at its end destroys queued objects and loads any
	/// requested level. A level load destroys every root object not marked by Keep before calling
	/// SceneLoader. Message methods are found by reflection and cached by type name and method
	/// name.
	/// </summary>
	public static class Engine {
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<MonoBehaviour> _scripts = new List<MonoBehaviour>();
		static readonly List<Object> _toDestroy = new List<Object>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static readonly List<InvokeCall> _invokes = new List<InvokeCall>();
		static string _pendingLevel;
		static int _deferAwake;

		/// <summary>Builds the scene of the given name; set by the host.</summary>
		public static Action<string> SceneLoader;
		/// <summary>The scene names in build order, for LoadLevel(int) and loadedLevel.</summary>
		public static readonly List<string> Levels = new List<string>();
		/// <summary>Scenes loaded since the host last cleared the list.</summary>
		public static readonly List<string> LoadedScenes = new List<string>();
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		class InvokeCall { public MonoBehaviour target; public string method; public float time, repeat; }

		/// <summary>Destroys every object and clears the engine's state, as a new run.</summary>
		public static void Reset() {
			foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
			_objects.Clear(); _scripts.Clear(); _toDestroy.Clear(); _invokes.Clear();
			_pendingLevel = null; _deferAwake = 0;
			Levels.Clear(); LoadedScenes.Clear(); Errors.Clear();
			Application.ResetState(); Time.ResetState(); Input.ResetState(); GUI.ResetState();
			PlayerPrefs.ResetState(); Resources.ResetState(); AudioSource.ResetState(); Physics.ResetState();
			Social.ResetState();
		}

		/// <summary>Loads a scene at once, outside the frame loop (the first scene).</summary>
		public static void LoadNow(string name) { _pendingLevel = name; ProcessLevelLoad(); }

		/// <summary>Runs one frame: Start, FixedUpdate, triggers, Update, Invoke, LateUpdate, OnGUI, then the end of the frame.</summary>
		public static void Frame() {
			Time.Advance();
			Input.NextFrame();
			CallStarts();
			// Exactly one FixedUpdate runs per frame whatever timeScale is, where Unity runs as
			// many as the scaled elapsed time covers, which can be none or several.
			Broadcast("FixedUpdate");
			Physics.CheckTriggers();
			Broadcast("Update");
			RunInvokes();
			Broadcast("LateUpdate");
			GUI.RunFrame(ActiveScripts());
			AudioSource.Advance(Time.deltaTime);
			EndOfFrame();
		}

		/// <summary>Sends OnApplicationQuit to every script, as the player does when it closes.</summary>
		public static void Quit() {
			foreach (MonoBehaviour m in _scripts.ToArray()) if (!m._destroyed) Call(m, "OnApplicationQuit", null);
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static IEnumerable<GameObject> Objects() {
			foreach (GameObject go in _objects.ToArray()) if (!go._destroyed) yield return go;
		}

		internal static List<MonoBehaviour> ActiveScripts() {
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (MonoBehaviour m in _scripts) if (Runs(m)) l.Add(m);
			return l;
		}

		static bool Runs(MonoBehaviour m) { return !m._destroyed && m._started && m.enabled && m.gameObject._active; }

		internal static Type FindType(string name) {
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static Component AddComponent(GameObject go, Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			Serializer.InitFields(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				_scripts.Add(m);
				if (go._active && _deferAwake == 0) Wake(m);
			}
			return c;
		}

		static void Wake(MonoBehaviour m) {
			if (!m._awoken) { m._awoken = true; Call(m, "Awake", null); }
			if (!m._destroyed && m.enabled && m.gameObject._active && !m._onEnableSent) { m._onEnableSent = true; Call(m, "OnEnable", null); }
		}

		static void WakeAll() {
			foreach (MonoBehaviour m in _scripts.ToArray())
				if (!m._destroyed && m.gameObject._active) Wake(m);
		}

		internal static void ActiveChanged(GameObject go) {
			foreach (Component c in go._components.ToArray()) {
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m._destroyed) continue;
				if (go._active) { if (_deferAwake == 0) Wake(m); }
				else if (m._onEnableSent) { m._onEnableSent = false; Call(m, "OnDisable", null); }
			}
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || !m._awoken || !m.gameObject._active) return;
			if (m.enabled && !m._onEnableSent) { m._onEnableSent = true; Call(m, "OnEnable", null); }
			else if (!m.enabled && m._onEnableSent) { m._onEnableSent = false; Call(m, "OnDisable", null); }
		}

		static void CallStarts() {
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour m in _scripts.ToArray()) {
					if (m._destroyed || m._started || !m._awoken || !m.enabled || !m.gameObject._active) continue;
					m._started = true; any = true;
					Call(m, "Start", null);
				}
			}
		}

		/// <summary>Sends a message to every running script.</summary>
		public static void Broadcast(string method) {
			foreach (MonoBehaviour m in ActiveScripts()) if (Runs(m)) Call(m, method, null);
		}

		/// <summary>Calls the named method of the script, private ones included; false when it has none.</summary>
		internal static bool Call(Component c, string name, object arg) {
			MethodInfo mi = FindMethod(c.GetType(), name);
			if (mi == null) return false;
			ParameterInfo[] ps = mi.GetParameters();
			try {
				mi.Invoke(c, ps.Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Errors.Add(e.InnerException);
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo mi;
			if (_methods.TryGetValue(key, out mi)) return mi;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { mi = m; break; }
			_methods[key] = mi;
			return mi;
		}

		internal static void AddInvoke(MonoBehaviour m, string method, float time, float repeat) {
			_invokes.Add(new InvokeCall { target = m, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour m, string method) {
			_invokes.RemoveAll(i => i.target == m && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour m, string method) {
			return _invokes.Exists(i => i.target == m && i.method == method);
		}
		static void RunInvokes() {
			foreach (InvokeCall i in _invokes.ToArray()) {
				if (i.target._destroyed) { _invokes.Remove(i); continue; }
				if (i.time > Time.time + 1e-4f) continue;
				if (i.repeat < 0) _invokes.Remove(i); else i.time += i.repeat;
				Call(i.target, i.method, null);
			}
		}

		internal static void Destroy(Object obj) { if (!ReferenceEquals(obj, null) && !_toDestroy.Contains(obj)) _toDestroy.Add(obj); }

		internal static void DestroyNow(Object obj) {
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform t in go.transform.Children()) DestroyNow(t.gameObject);
				foreach (Component c in go._components.ToArray()) DestroyComponent(c);
				go._destroyed = true;
				if (go.transform.parent != null) go.transform.parent = null;
				_objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				// A Transform cannot be destroyed; the request is dropped silently here, while
				// Unity refuses it with an error message.
				if (comp is Transform) return;
				DestroyComponent(comp);
				comp.gameObject._components.Remove(comp);
				return;
			}
			obj._destroyed = true;
		}

		static void DestroyComponent(Component c) {
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) {
				if (m._onEnableSent) { m._onEnableSent = false; Call(m, "OnDisable", null); }
				if (m._awoken) Call(m, "OnDestroy", null);
				_scripts.Remove(m);
				_invokes.RemoveAll(i => i.target == m);
			}
			c._destroyed = true;
		}

		internal static void Keep(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject._kept = true;
		}

		internal static void RequestLevel(string name) { _pendingLevel = name; }

		static void EndOfFrame() {
			foreach (Object o in _toDestroy.ToArray()) DestroyNow(o);
			_toDestroy.Clear();
			ProcessLevelLoad();
		}

		static void ProcessLevelLoad() {
			if (_pendingLevel == null) return;
			string name = _pendingLevel;
			_pendingLevel = null;
			foreach (GameObject go in _objects.ToArray())
				if (!go._destroyed && go.transform.parent == null && !go._kept) DestroyNow(go);
			_invokes.RemoveAll(i => i.target._destroyed);
			Application.SetLoaded(name, Levels.IndexOf(name));
			LoadedScenes.Add(name);
			_deferAwake++;
			try {
				if (SceneLoader != null) SceneLoader(name);
			} finally {
				_deferAwake--;
			}
			WakeAll();
			foreach (MonoBehaviour m in _scripts.ToArray())
				if (!m._destroyed && m.gameObject._active) Call(m, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static Object[] FindObjectsOfType(Type type) {
			List<Object> l = new List<Object>();
			foreach (GameObject go in Objects()) {
				if (!go._active) continue;
				if (type.IsInstanceOfType(go)) l.Add(go);
				foreach (Component c in go._components) if (!c._destroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			return l.ToArray();
		}

		/// <summary>Copies a GameObject and its children with their components; references inside the copy point into the copy.</summary>
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
			GameObject srcGo = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			_deferAwake++;
			GameObject copy;
			try {
				copy = CloneGo(srcGo, null, map, pairs);
			} finally {
				_deferAwake--;
			}
			foreach (Component src in pairs) Serializer.CopyFields(src, (Component)map[src], map);
			copy.name = srcGo.name + "(Clone)";
			if (pos.HasValue) copy.transform.position = pos.Value;
			if (rot.HasValue) copy.transform.rotation = rot.Value;
			foreach (Component c in copy.GetComponentsInChildren(typeof(MonoBehaviour), true))
				if (c.gameObject._active) Wake((MonoBehaviour)c);
			return map[original];
		}

		static GameObject CloneGo(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag; go.layer = src.layer; go._active = src._active;
			map[src] = go; map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src._components) {
				if (c is Transform || c._destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = go;
				go._components.Add(n);
				if (n is MonoBehaviour) _scripts.Add((MonoBehaviour)n);
				map[c] = n; pairs.Add(c);
			}
			foreach (Transform t in src.transform.Children()) CloneGo(t.gameObject, go.transform, map, pairs);
			return go;
		}
	}

	// Gives fields what the engine's serializer gives a new component, and copies them for Instantiate.
	static class Serializer {
		static bool IsEngineBase(Type t) {
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static IEnumerable<FieldInfo> Fields(Type type) {
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static void InitFields(Component c) {
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(c.GetType())) {
				if (f.IsInitOnly || f.IsLiteral) continue;
				if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), false).Length == 0) continue;
				if (f.GetCustomAttributes(typeof(NonSerializedAttribute), false).Length > 0) continue;
				if (f.GetValue(c) != null) continue;
				object v = Default(f.FieldType);
				if (v != null) f.SetValue(c, v);
			}
		}

		static object Default(Type t) {
			if (t == typeof(string)) return "";
			// The serializer keeps one-dimensional arrays only.
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t == typeof(GUIStyle)) return new GUIStyle();
			if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
				&& t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
			return null;
		}

		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			foreach (FieldInfo f in Fields(src.GetType())) {
				if (f.IsInitOnly || f.IsLiteral) continue;
				object v = f.GetValue(src);
				Object o = v as Object;
				if (!ReferenceEquals(o, null) && map.ContainsKey(o)) v = map[o];
				f.SetValue(dst, v);
			}
		}
	}
}
