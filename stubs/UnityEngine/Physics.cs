// Stand-in for the Unity 3.x engine's physics: box collider bounds from the transform, raycasts
// over active colliders with layer masks, and OnTriggerEnter/OnTriggerExit when a trigger
// collider starts or stops overlapping a collider whose object has a Rigidbody, checked each
// FixedUpdate. Nothing moves by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Collider bounds are world-space axis-aligned boxes. Raycasts test those boxes and return the
	/// hits nearest first. CheckTriggers compares trigger colliders with other live colliders and
	/// keeps the overlapping pairs in _touching, so the next call can tell a new overlap from one
	/// that ended. Camera maps between world and screen through the field of view or the
	/// orthographic size.
	/// </summary>
	public class Collider : Component {
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// Only the collider's own game object is searched, unlike Unity, which also finds a
		/// Rigidbody on a parent object.
		/// </summary>
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }
		internal bool Live { get { return !_destroyed && _enabled && gameObject._active; } }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 e = size / 2, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = Vector3.Min(min, p); max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2);
			}
		}
	}

	/// <summary>
	/// Velocity, gravity and isKinematic are only stored and never acted on, unlike Unity, which
	/// moves the body and applies gravity each physics step.
	/// </summary>
	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;
		static readonly HashSet<long> _touching = new HashSet<long>();

		internal static void ResetState() { _touching.Clear(); }

		static List<Collider> Colliders() {
			List<Collider> l = new List<Collider>();
			foreach (Object o in Engine.FindObjectsOfType(typeof(Collider))) if (((Collider)o).Live) l.Add((Collider)o);
			return l;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				// Rays and trigger overlaps test the axis-aligned bounding box. A sphere or a
				// rotated box is therefore hit in the empty corners of its box too, unlike Unity,
				// which tests the collider's real shape.
				Bounds b = c.bounds;
				// As in the engine, a ray does not hit a collider it starts inside.
				if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance) continue;
				Vector3 p = ray.GetPoint(d);
				hits.Add(new RaycastHit { point = p, distance = d, collider = c, normal = Normal(b, p) });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static Vector3 Normal(Bounds b, Vector3 p) {
			Vector3 n = Vector3.zero;
			float best = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float lo = Math.Abs(p[i] - b.min[i]), hi = Math.Abs(p[i] - b.max[i]);
				if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1; }
				if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1; }
			}
			return n;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return RaycastAll(new Ray(origin, direction), Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return RaycastAll(new Ray(origin, direction), distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return RaycastAll(new Ray(origin, direction), distance, layerMask); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hit = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(new Ray(origin, direction), out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, Mathf.Infinity, DefaultRaycastLayers); }

		static bool Overlap(Bounds a, Bounds b) {
			Vector3 p = a.min, q = a.max, r = b.min, s = b.max;
			return p.x < s.x && q.x > r.x && p.y < s.y && q.y > r.y && p.z < s.z && q.z > r.z;
		}

		internal static void CheckTriggers() {
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			Dictionary<int, Collider> byId = new Dictionary<int, Collider>();
			foreach (Collider c in all) byId[c.GetInstanceID()] = c;
			foreach (Collider t in all) {
				if (!t.isTrigger) continue;
				foreach (Collider o in all) {
					// A pair counts only when the other collider's object has a Rigidbody, whereas
					// Unity also fires when only the trigger's object has one. OnTriggerStay is
					// never sent, unlike Unity, which sends it every physics step while the pair
					// overlaps.
					if (o == t || o.gameObject == t.gameObject || o.attachedRigidbody == null) continue;
					if (!Overlap(t.bounds, o.bounds)) continue;
					long key = ((long)t.GetInstanceID() << 32) | (uint)o.GetInstanceID();
					now.Add(key);
					if (!_touching.Contains(key)) Send(t, o, "OnTriggerEnter");
				}
			}
			foreach (long key in _touching) {
				if (now.Contains(key)) continue;
				Collider t, o;
				// A collider that was destroyed or switched off leaves without a message, as in the engine.
				if (byId.TryGetValue((int)(key >> 32), out t) && byId.TryGetValue((int)key, out o)) Send(t, o, "OnTriggerExit");
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		static void Send(Collider t, Collider o, string message) {
			t.gameObject.SendMessage(message, o, SendMessageOptions.DontRequireReceiver);
			o.gameObject.SendMessage(message, t, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 100f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public Color backgroundColor = Color.black;
		public int cullingMask = -1;

		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.camera;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Pixels per world unit at distance 1 (perspective) or at any distance (orthographic).
		float Scale { get { return orthographic ? Screen.height / 2f / orthographicSize : Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

		/// <summary>Screen pixels (origin bottom-left) and, in z, the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = orthographic ? Scale : Scale / l.z;
			return new Vector3(Screen.width / 2f + l.x * k, Screen.height / 2f + l.y * k, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			float k = orthographic ? Scale : Scale / s.z;
			Vector3 l = new Vector3((s.x - Screen.width / 2f) / k, (s.y - Screen.height / 2f) / k, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s) {
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return new Ray(near, near - transform.position);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
		public Ray ViewportPointToRay(Vector3 v) { return ScreenPointToRay(new Vector3(v.x * Screen.width, v.y * Screen.height, 0)); }
	}
}
