// Stand-in for the Unity 3.x engine's assets and rendering components: Texture, Texture2D,
// TextAsset, AudioClip, Font, Material, Shader, Mesh, Renderer, MeshRenderer, MeshFilter, Light,
// GUIText and Animation. Plain data: nothing is drawn. Also Resources.Load over the Resources
// folders, with a blank placeholder for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class ScriptableObject : Object {}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		public const int PlaceholderSize = 64;
		int _width = PlaceholderSize, _height = PlaceholderSize;
		public virtual int width { get { return _width; } set { _width = value; } }
		public virtual int height { get { return _height; } set { _height = value; } }
		public FilterMode filterMode;
		public WrapMode wrapMode;
		/// <summary>A blank placeholder of that name, standing in for art that is not in the repo.</summary>
		public static Texture2D Placeholder(string name) { return new Texture2D(PlaceholderSize, PlaceholderSize) { name = name }; }
	}

	public class Texture2D : Texture {
		Color[] _pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; _pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}
		/// <summary>
		/// Here a coordinate outside the texture throws or lands on another row, while Unity clamps
		/// or repeats it by wrapMode.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { _pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
		public Color[] GetPixels(int x, int y, int w, int h) {
			Color[] c = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++)
				if (x + i >= 0 && x + i < width && y + j >= 0 && y + j < height) c[j * w + i] = GetPixel(x + i, y + j);
			return c;
		}
		public void SetPixels(Color[] c) { Array.Copy(c, _pixels, Math.Min(c.Length, _pixels.Length)); }
		/// <summary>
		/// Does nothing here. Unity uploads the set pixels to the GPU.
		/// </summary>
		public void Apply() {}
	}

	public class TextAsset : Object {
		readonly byte[] _bytes;
		public TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return _bytes; } }
	}

	public class AudioClip : Object {
		// A placeholder lasts as long as a music track might, so music does not end at once.
		public float length = 120f;
		public static AudioClip Placeholder(string name) { return new AudioClip { name = name }; }
	}

	public class Font : Object {}

	public class Shader : Object {
		/// <summary>
		/// Never null here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name; shader = source.shader;
			foreach (KeyValuePair<string, Color> kv in source._colors) _colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in source._textures) _textures[kv.Key] = kv.Value;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
		public Material(string contents) {}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string property, Color c) { _colors[property] = c; }
		public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : Color.white; }
		public void SetTexture(string property, Texture t) { _textures[property] = t; }
		public Texture GetTexture(string property) { Texture t; return _textures.TryGetValue(property, out t) ? t : null; }
		/// <summary>
		/// The value is dropped here, while Unity stores it on the material.
		/// </summary>
		public void SetFloat(string property, float v) {}
		public static Material Placeholder(string name) { return new Material((Shader)null) { name = name }; }
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		/// <summary>
		/// Gives zero normals here. Unity computes them from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void RecalculateBounds() {}
		/// <summary>
		/// Normals and colors survive here, while Unity clears all vertex data.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}

	public class Renderer : Component {
		bool _enabled = true;
		Material[] _materials = new Material[] { Material.Placeholder("Default-Material") };
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		public bool castShadows, receiveShadows;
		// As in the engine, reading material gives this renderer its own copy of the shared one.
		bool _ownMaterial;
		public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } set { _materials = new Material[] { value }; _ownMaterial = false; } }
		public Material material {
			get {
				if (!_ownMaterial && _materials.Length > 0 && _materials[0] != null) { _materials[0] = new Material(_materials[0]); _ownMaterial = true; }
				return sharedMaterial;
			}
			set { _materials = new Material[] { value }; _ownMaterial = true; }
		}
		/// <summary>
		/// Returns the shared array itself, while Unity's getter hands the renderer its own copies
		/// of the materials.
		/// </summary>
		public Material[] materials { get { return _materials; } set { _materials = value; } }
		public Material[] sharedMaterials { get { return _materials; } set { _materials = value; } }
		/// <summary>
		/// Follows enabled here. In Unity it is true only while some camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return _enabled; } }
	}

	public class MeshRenderer : Renderer {}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum LightType { Spot, Directional, Point }

	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
	}

	public class GUIElement : Behaviour {}

	public class GUIText : GUIElement {
		public string text = "";
		public Material material;
		public Font font;
		public TextAnchor anchor;
		public Vector2 pixelOffset;
	}

	public class Animation : Behaviour {
		public bool isPlaying;
		public bool Play() { isPlaying = true; return true; }
		/// <summary>
		/// The name is ignored and the call always succeeds, while Unity returns false for a clip
		/// the component lacks.
		/// </summary>
		public bool Play(string name) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Resources {
		static readonly List<string> _folders = new List<string>();
		static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		/// <summary>Folders searched by Load: the Resources folder beside the program, then any the host adds.</summary>
		public static List<string> Folders {
			get {
				if (_folders.Count == 0) _folders.Add(Path.Combine(AppContext.BaseDirectory, "Resources"));
				return _folders;
			}
		}

		internal static void ResetState() { _folders.Clear(); _cache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>A file under a Resources folder, by its path without extension. A text file is a
		/// TextAsset. Missing art (Texture, Texture2D, Material, AudioClip) is a blank placeholder named
		/// after the path; a missing TextAsset, or a missing file asked for without a type, is null.</summary>
		public static Object Load(string path, Type type) {
			string key = path + "|" + (type != null ? type.Name : "");
			Object o;
			if (_cache.TryGetValue(key, out o)) return o;
			string file = FindFile(path);
			if (file != null) {
				string ext = Path.GetExtension(file).ToLowerInvariant();
				bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".psd" || ext == ".tga";
				bool sound = ext == ".wav" || ext == ".mp3" || ext == ".ogg" || ext == ".aif";
				if (image) o = Texture.Placeholder(path);
				else if (sound) o = AudioClip.Placeholder(path);
				else o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
				if (type != null && !type.IsInstanceOfType(o)) o = null;
			}
			if (o == null && type != null) {
				if (type == typeof(Texture) || type == typeof(Texture2D)) o = Texture.Placeholder(path);
				else if (type == typeof(Material)) o = Material.Placeholder(path);
				else if (type == typeof(AudioClip)) o = AudioClip.Placeholder(path);
			}
			if (o != null) _cache[key] = o;
			return o;
		}

		static string FindFile(string path) {
			foreach (string folder in Folders) {
				string full = Path.Combine(folder, path.Replace('\\', '/'));
				string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
				if (!Directory.Exists(dir)) continue;
				foreach (string f in Directory.GetFiles(dir))
					if (Path.GetFileNameWithoutExtension(f) == name) return f;
			}
			return null;
		}
	}
}
