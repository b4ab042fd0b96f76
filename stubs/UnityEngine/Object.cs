// Stand-in for the Unity 3.x engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and the script attributes. Messages are found by name through reflection, as the
// engine does; the frame loop that sends them is in Engine.cs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Gives each object an id, a name and a destroyed flag. Game objects hold a component list
	/// searched by type or name, plus a tag and an active flag. Creation, destruction, lookup and
	/// messages all go through the Engine class, and components forward their lookups to their game
	/// object.
	/// </summary>
	public class Object {
		static int _nextId = 1;
		int _id = _nextId++;
		string _name = "";
		internal bool _destroyed;

		public string name {
			get { Component c = this as Component; return c != null && c._gameObject != null ? c._gameObject.name : _name; }
			set { Component c = this as Component; if (c != null && c._gameObject != null) c._gameObject.name = value; else _name = value ?? ""; }
		}
		public int GetInstanceID() { return _id; }
		/// <summary>
		/// Prints the private _name with the short type name. A component's _name stays empty,
		/// because its name property reads and writes the game object's name instead. Unity prints
		/// the game object's name and the full type name, such as "Cube (UnityEngine.Transform)".
		/// </summary>
		public override string ToString() { return _name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && _destroyed); }
		public override int GetHashCode() { return _id; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a._destroyed, bn = ReferenceEquals(b, null) || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		/// <summary>
		/// The delay t is ignored and the object goes straight to Engine.Destroy, whereas Unity
		/// waits t seconds before destroying it.
		/// </summary>
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj) { Engine.Keep(obj); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }
		public static Object FindObjectOfType(Type type) { Object[] all = Engine.FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _kept;
		Transform _transform;
		string _tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			_transform = (Transform)AddComponent(typeof(Transform));
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the tag manager.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value; } }
		public bool CompareTag(string t) { return _tag == t; }
		public bool active {
			get { return _active; }
			set { if (_active != value) { _active = value; Engine.ActiveChanged(this); } }
		}
		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform c in _transform.Children()) c.gameObject.SetActiveRecursively(state);
		}

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public Light light { get { return GetComponent(typeof(Light)) as Light; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public GUIText guiText { get { return GetComponent(typeof(GUIText)) as GUIText; } }

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type) {
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type) {
			foreach (Component c in _components)
				if (!c._destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) {
			List<Component> l = new List<Component>();
			foreach (Component c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}
		public Component GetComponentInChildren(Type type) {
			if (_active) { Component c = GetComponent(type); if (c != null) return c; }
			foreach (Transform t in _transform.Children()) {
				Component c = t.gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
			List<Component> l = new List<Component>();
			CollectInChildren(type, includeInactive, l);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> l) {
			if (_active || includeInactive) l.AddRange(GetComponents(type));
			foreach (Transform t in _transform.Children()) t.gameObject.CollectInChildren(type, includeInactive, l);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool found = false;
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed && Engine.Call(c, methodName, value)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// Only active objects are found; a name with slashes is a path from a root object.
		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Engine.Objects()) {
					if (go.transform.parent != null || go.name != parts[0]) continue;
					Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
					if (t != null && t.gameObject._active) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.Objects())
				if (go._active && go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag simply finds nothing here, unlike Unity, which throws; the same holds
		/// for FindGameObjectsWithTag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in Engine.Objects())
				if (go._active && go._tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
				if (go._active && go._tag == tag) l.Add(go);
			return l.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Camera camera { get { return _gameObject.camera; } }
		public Light light { get { return _gameObject.light; } }
		public AudioSource audio { get { return _gameObject.audio; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public GUIText guiText { get { return _gameObject.guiText; } }
		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return _gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set { if (_enabled != value) { _enabled = value; Engine.EnabledChanged(this); } }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool _awoken, _started, _onEnableSent;
		internal int _guiDepth;
		public bool useGUILayout = true;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		/// <summary>
		/// Only one required type per attribute is accepted; Unity also has constructors for two
		/// and three types, which fill m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}
}
