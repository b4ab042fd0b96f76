/*
 * Holds a sprite's data: modules that cut rectangles from material textures or give only a size,
 * frames that place modules at offsets with flip and rotation flags, animations that list frames
 * with durations, and named module remappings. A loader fills it with Set*Count calls that size
 * the arrays, then Add* calls that write at internal cursors. Ids become array indexes when they
 * are added, so modules must be added before the frames that use them, and frames with their ids
 * set before the animations. GenerateMeshes builds one mesh per frame through GetMesh, on the
 * first request for a missing mesh.
 */
using UnityEngine;
using System.Collections;

public class ModuleSpriteEntity {
	#region ModuleSpriteEntity - Module
	/// <summary>
	/// RectArea is a struct field, so the Add methods can set its x, y, width and height in place.
	/// Sizes and positions are in source pixels.
	/// </summary>
	public class Module {
		public int Id;
		public int ImageNum;
		public Rect RectArea;
		public string Desc;
		public ModuleType Type;
		
		public Module() {
			return;
		}
		
		public void Dispose() {
		}

		public static Module Empty;
	}
	#endregion
	
	#region ModuleSpriteEntity - Frame
	/// <summary>
	/// Mesh joins one quad per entry in ModuleList and stays null until GenerateMeshes runs.
	/// </summary>
	public class Frame {
		public string Name;
		public int Id;
		public FrameModule[] ModuleList;
		public Mesh Mesh;
		
		public Frame () {
			return;
		}
		
		public void Dispose() {
			if (ModuleList != null) {
				for (int i = 0; i < ModuleList.Length; ++i) {
					ModuleList[i].Dispose();
				}
				ModuleList = null;
			}
		}
		
		public static Frame Empty;
	}
	#endregion
	
	#region ModuleSpriteEntity - FrameModule
	/// <summary>
	/// ModuleIndex is resolved from ModuleId when the entry is added, and is -1 if no module had
	/// that id.
	/// </summary>
	public class FrameModule {
		public int Ox;
		public int Oy;
		public int ModuleId;
		public int ModuleIndex;
		public TransformFlag Flags;
		
		public FrameModule() {
		}
		
		public void Dispose() {
		}
		
		public static Frame Empty;
	}
	#endregion
	
	#region ModuleSpriteEntity - Anim
	public class Anim {
		public string Name;
		public int Id;
		public AnimFrame[] FrameList;
		
		public Anim() {
		}
		
		public void Dispose() {
			if (FrameList != null) {
				for (int i = 0; i < FrameList.Length; i++) {
					FrameList[i].Dispose();
				}
				FrameList = null;
			}
		}
		
		public static Anim Empty;
	}
	#endregion	
	
	#region ModuleSpriteEntity - AnimFrame
	/// <summary>
	/// Time is a duration in units that ModuleSprite multiplies by its TimePerFrame, with 0 marking
	/// a stop. FrameIndex is -1 when no frame had FrameId at add time. Ox and Oy move the whole
	/// sprite.
	/// </summary>
	public class AnimFrame {
		public int Time;
		public int Ox;
		public int Oy;
		public int FrameId;
		public int FrameIndex;
		public TransformFlag Flags;
		
		public AnimFrame() {
		}
		
		public void Dispose() {
		}
		
		public static Anim Empty;
	}
	#endregion	
	
	#region ModuleSpriteEntity - Enums
	public enum ModuleType : int {
		Image,
		RectArea
	};
	
	/// <summary>
	/// Bit flags that combine with |; for example FlipX|Rot90 is 0x5. The code tests each flag with
	/// &amp; and compares the result to that flag.
	/// </summary>
	public enum TransformFlag : int {
		None = 0x0,
		FlipX = 0x1,
		FlipY = 0x2,
		Rot90 = 0x4
	};
	
	#endregion
	
	#region ModuleSpriteEntity - Fields
	private Material[] _materialList;
	private Module[] _moduleList;
	private Frame[] _frameList;
	private Anim[] _animList;
	/// <summary>
	/// Named module maps. Each one maps a module index to the index of the module drawn in its
	/// place.
	/// </summary>
	private Hashtable _maps;
	/// <summary>
	/// Maps an animation name to the same Anim objects held in _animList. SetAnimCount creates it.
	/// </summary>
	private Hashtable _animNameRef;
	
	private string _name;
	
	private int _imageCount;
	private int _moduleCount;
	private int _frameCount;
	private int _animCount;
	
	/// <summary>
	/// Write cursors for sequential Add* calls; module and image cursors reset only in their
	/// Set*Count, frame-module and anim-frame cursors at each AddFrame/AddAnim.
	/// </summary>
	private int _lastImageNumAdded;
	private int _lastModuleNumAdded;
	private int _lastFrameModuleNumAdded;
	private int _lastAnimFrameNumAdded;
	
	private string _lastAddedMapName;
	private Mesh[] _meshes;
	
	/// <summary>
	/// Image file names in the order they were added, so RecoverImages can fetch the materials
	/// again.
	/// </summary>
	private ArrayList bitmapNames;
	
	public int RefCount;
	
	#endregion
	
	#region ModuleSpriteEntity - Methods
	
	public ModuleSpriteEntity() {
		_maps = new Hashtable();
	}
	
	public void SetName(string name) {
		_name = name;
	}
	
	public string GetName() {
		return _name;
	}
	
	public void Dispose() {
		_materialList = null;

		if (_moduleList != null) {
			for (int i = 0; i < _moduleList.Length; ++i) {
				_moduleList[i].Dispose();
			}
			_moduleList = null;
		}
		
		if (_frameList != null) {
			for (int i = 0; i < _frameList.Length; ++i) {
				_frameList[i].Dispose();
			}
			_frameList = null;
		}
		
		if (_animList != null) {
			for (int i = 0; i < _animList.Length; ++i) {
				_animList[i].Dispose();
			}
			_animList = null;
		}
		
		if (_maps != null) {
			_maps.Clear();
			_maps = null;
		}
		
		// Each Anim is reached both here and through _animList. Its second Dispose finds FrameList
		// already null and does nothing.
		if (_animNameRef != null) {
			ICollection anims = _animNameRef.Values;
			foreach (Anim anim in anims) {
				anim.Dispose();
			}
			
			_animNameRef.Clear();
			_animNameRef = null;
		}
		
	}
	
	/// <summary>
	/// Must run before SetImage, which writes at the cursor reset here. Calling it again discards
	/// all images.
	/// </summary>
	public void SetImageCount(int val) {
		_imageCount = val;
		_lastImageNumAdded = 0;
		_materialList = new Material[val];
	}
	
	public void SetModuleCount(int val) {
		_moduleCount = val;
		_lastModuleNumAdded = 0;
		_moduleList = new Module[val];
	}
	
	/// <summary>
	/// Frames are written by explicit index, so this only sizes the array.
	/// </summary>
	public void SetFrameCount(int val) {
		_frameCount = val;
		_frameList = new Frame[val];
	}
	
	/// <summary>
	/// Also creates a new name table, dropping any names from an earlier call.
	/// </summary>
	public void SetAnimCount(int val) {
		_animCount = val;
		_animList = new Anim[val];
		_animNameRef = new Hashtable();
	}
	
	/// <summary>
	/// Images must be added in index order. A failed lookup leaves its slot null and the cursor still
	/// advances, so each slot keeps the image number of its name in bitmapNames.
	/// </summary>
	public bool SetImage(string bitmapFilename, Color ck)
	{
		if (bitmapNames == null) {
			bitmapNames = new ArrayList();
		}
		
		bitmapNames.Add(bitmapFilename);
		
		ck.a = 1f;
		_materialList[_lastImageNumAdded] = MaterialDictionary.GetMaterial(bitmapFilename);
		if (_materialList[_lastImageNumAdded++] == null) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Fetches each recorded material again by name when a texture lookup returns nothing. It needs
	/// at least one SetImage call first, because bitmapNames is created there.
	/// </summary>
	void RecoverImages() {
		for (int i = 0; i < bitmapNames.Count; ++i) {
			_materialList[i] = MaterialDictionary.GetMaterial((string)bitmapNames[i]);
		}
	}
	
	/// <summary>
	/// Writes the next module at the cursor, so SetModuleCount must already have sized the array.
	/// The id is matched later by GetModuleIndexById.
	/// </summary>
	public void AddModule(string desc, int id, int imageNum, int x, int y, int w, int h) {
		if (_moduleList[_lastModuleNumAdded] == null)
			_moduleList[_lastModuleNumAdded] = new Module();
		_moduleList[_lastModuleNumAdded].Type = ModuleType.Image;
		_moduleList[_lastModuleNumAdded].Desc = desc;
		_moduleList[_lastModuleNumAdded].Id = id;
		_moduleList[_lastModuleNumAdded].ImageNum = imageNum;
		_moduleList[_lastModuleNumAdded].RectArea.x = x;
		_moduleList[_lastModuleNumAdded].RectArea.y = y;
		_moduleList[_lastModuleNumAdded].RectArea.width = w;
		_moduleList[_lastModuleNumAdded].RectArea.height = h;
		_lastModuleNumAdded++;
	}
	
	/// <summary>
	/// Size-only variant: it has no image and its origin is 0,0, so only width and height count.
	/// </summary>
	public void AddModule(string desc, int id, int w, int h) {
		if (_moduleList[_lastModuleNumAdded] == null)
			_moduleList[_lastModuleNumAdded] = new Module();
		_moduleList[_lastModuleNumAdded].Type = ModuleType.RectArea;
		_moduleList[_lastModuleNumAdded].Desc = desc;
		_moduleList[_lastModuleNumAdded].Id = id;
		_moduleList[_lastModuleNumAdded].ImageNum = -1;
		_moduleList[_lastModuleNumAdded].RectArea.x = 0;
		_moduleList[_lastModuleNumAdded].RectArea.y = 0;
		_moduleList[_lastModuleNumAdded].RectArea.width = w;
		_moduleList[_lastModuleNumAdded].RectArea.height = h;
		_lastModuleNumAdded++;
	}
	
	/// <summary>
	/// Sets each entry to its type's static Empty value and clears the module maps.
	/// </summary>
	void SetDefaultValuesToLists() {
		
		if (_moduleList != null) {	
			for (int i = 0; i < _moduleList.Length; ++i) {
				_moduleList[i] = Module.Empty;
			}
		}
		
		if (_frameList != null) {
			for (int i = 0; i < _frameList.Length; ++i) {
				_frameList[i] = Frame.Empty;
			}
		}
		
		if (_animList != null) {
			for (int i = 0; i < _animList.Length; ++i) {
				_animList[i] = Anim.Empty;
			}
		}
		
		_maps.Clear();
	}
	
	public Texture GetTexture(int idx) {
		// A size-only module has image number -1 and no texture.
		if (idx < 0 || _materialList[idx] == null) {
			return null;
		}
		return _materialList[idx].mainTexture;
	}
	
	public string GetTextureName(int idx) {
		return _materialList[idx].mainTexture.name;
	}
	
	public Module GetModuleByIndex(int idx) {
		return _moduleList[idx];
	}
	
	/// <summary>
	/// Returns the first module whose Desc matches desc in a case-sensitive comparison, or null if
	/// none does.
	/// </summary>
	public Module GetModuleByDesc(string desc) {
		for (int i = 0; i < _moduleList.Length; ++i) {
			if (string.Compare(_moduleList[i].Desc, desc, false) == 0) {
				return _moduleList[i];
			}
		}
		return null;
	}
	
	public Frame GetFrameByIndex(int idx) {
		return _frameList[idx];
	}
	
	public Anim GetAnimByIndex(int idx) {
		return _animList[idx];
	}
	
	public Anim GetAnimByName(string name) {
		if (_animNameRef.ContainsKey(name)) {
			return (Anim)_animNameRef[name];
		}
		return null;
	}

	public Anim[] GetAnimList() {
		return _animList;
	}
	
	public int GetAnimCount() {
		return _animList.Length;
	}

	/// <summary>
	/// Linear scan: the first match wins, and -1 is returned when no module has the id.
	/// </summary>
	int GetModuleIndexById(int id) {
		for (int i = 0; i < _moduleList.Length; ++i) {
			if (_moduleList[i].Id == id) {
				return i;
			}
		}
		return -1;
	}
	
	int GetFrameIndexById(int id) {
		for (int i = 0; i < _frameList.Length; ++i) {
			if (_frameList[i].Id == id) {
				return i;
			}
		}
		return -1;
	}
	

	/// <summary>
	/// Writes frame idx by index and resets the frame-module cursor. All AddFrameModule calls for
	/// this frame must follow it, with the same idx, before the next AddFrame. count fixes how many
	/// modules the frame holds.
	/// </summary>
	public void AddFrame(string frameName, int idx, int count) {
		if (_frameList[idx] == null) {
			_frameList[idx] = new Frame();
		}
		_frameList[idx].Name = frameName;
		_frameList[idx].ModuleList = new FrameModule[count];
		_lastFrameModuleNumAdded = 0;
	}
	
	public void SetFrameId(int idx, int id) {
		_frameList[idx].Id = id;
	}
	
	/// <summary>
	/// The module id is turned into an index now, so the modules must already be added. The flags
	/// are rebuilt from the three booleans.
	/// </summary>
	public void AddFrameModule(int idx, int moduleId, int ox, int oy, bool flipX, bool flipY, bool rot90) {
		if (_frameList[idx].ModuleList[_lastFrameModuleNumAdded] == null) {
			_frameList[idx].ModuleList[_lastFrameModuleNumAdded] = new FrameModule();
		}
		
		_frameList[idx].ModuleList[_lastFrameModuleNumAdded].ModuleId = moduleId;
		_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Ox = ox;
		_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Oy = oy;
		_frameList[idx].ModuleList[_lastFrameModuleNumAdded].ModuleIndex = GetModuleIndexById(moduleId);
		_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Flags = TransformFlag.None;
		
		if (flipX) {
			_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Flags |= TransformFlag.FlipX;
		}
		
		if (flipY) {
			_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Flags |= TransformFlag.FlipY;
		}
		
		if (rot90) {
			_frameList[idx].ModuleList[_lastFrameModuleNumAdded].Flags |= TransformFlag.Rot90;
		}

		_lastFrameModuleNumAdded++;
	}
	
	/// <summary>
	/// Registers the name with Hashtable.Add, which throws on a duplicate name. The anim-frame
	/// cursor resets as in AddFrame, so this anim's AddAnimFrame calls must follow it.
	/// </summary>
	public void AddAnim(string animName, int idx, int count) {
		if (_animList[idx] == null) {
			_animList[idx] = new Anim();
		}
		_animNameRef.Add(animName, _animList[idx]);
		_animList[idx].Name = animName;
		_animList[idx].FrameList = new AnimFrame[count];
		_lastAnimFrameNumAdded = 0;
	}
	
	public void SetAnimId(int idx, int id) {
		_animList[idx].Id = id;
	}
	
	/// <summary>
	/// FrameId is matched against the ids set by SetFrameId, so those must be set beforehand.
	/// </summary>
	public void AddAnimFrame(int idx, int frameId, int time, int ox, int oy, bool flipX, bool flipY, bool rot90) {
		if (_animList[idx].FrameList[_lastAnimFrameNumAdded] == null) {
			_animList[idx].FrameList[_lastAnimFrameNumAdded] = new AnimFrame();
		}
		_animList[idx].FrameList[_lastAnimFrameNumAdded].FrameId = frameId;
		_animList[idx].FrameList[_lastAnimFrameNumAdded].Time = time;
		_animList[idx].FrameList[_lastAnimFrameNumAdded].Ox = ox;
		_animList[idx].FrameList[_lastAnimFrameNumAdded].Oy = oy;
		_animList[idx].FrameList[_lastAnimFrameNumAdded].FrameIndex = GetFrameIndexById(frameId);
		_animList[idx].FrameList[_lastAnimFrameNumAdded].Flags = TransformFlag.None;
		
		if (flipX) {
			_animList[idx].FrameList[_lastAnimFrameNumAdded].Flags |= TransformFlag.FlipX;

		}
		
		if (flipY) {
			_animList[idx].FrameList[_lastAnimFrameNumAdded].Flags |= TransformFlag.FlipY;
		}
		
		if (rot90) {
			_animList[idx].FrameList[_lastAnimFrameNumAdded].Flags |= TransformFlag.Rot90;
		}
		
		_lastAnimFrameNumAdded++;
	}
	
	/// <summary>
	/// Starts a map as the identity and makes it the target of AddMappingModule; a duplicate name
	/// throws. Example with module ids 10, 20 and 30: AddMapping gives [0,1,2], then
	/// AddMappingModule(10, 30) gives [2,1,2].
	/// </summary>
	public void AddMapping(string name) {
		_lastAddedMapName = name;
		int [] moduleMap = new int[_moduleList.Length];
		for (int i=0; i < _moduleList.Length; ++i) {
			moduleMap[i] = i;
		}
		_maps.Add(name, moduleMap);
	}
	
	public void SetMappingId(int id) {
	}
	
	public void AddMappingModule(int moduleId, int moduleIdMapped) {
		int []moduleMap = (int [])_maps[_lastAddedMapName];
		moduleMap[GetModuleIndexById(moduleId)] = GetModuleIndexById(moduleIdMapped);
	}
	
	/// <summary>
	/// Returns null for an unknown name, since the Hashtable indexer yields null for a missing key.
	/// </summary>
	public int[] GetModuleMapByName(string mapName) {
		return (int [])_maps[mapName];
	}
	
	public int ImageCount {
		get { return _imageCount; }
	}
	
	public int ModuleCount {
		get { return _moduleCount; }
	}
	
	public int FrameCount {
		get { return _frameCount; }
	}
	
	public int AnimCount {
		get { return _animCount; }
	}
	
	public string Name {
		get { return _name; }
		set { _name = value; }
	}
	
	/// <summary>
	/// Scale from source pixels to mesh units; 1 keeps one unit per pixel.
	/// </summary>
	float _unitConv = 1f;
	
	/// <summary>
	/// Rebuilds the mesh of every frame. If image 0 has no texture, the materials are fetched again
	/// by name first. A module whose texture is still missing is logged and keeps zeros in its four
	/// vertices and six indices, giving degenerate triangles.
	/// </summary>
	public void GenerateMeshes() {
		Texture tex = GetTexture(0);
		
		if (tex == null) {
			Debug.Log("tex is null");
			
			RecoverImages();
			
			tex = GetTexture(0);
			if (tex == null) {
				Debug.Log("tex is null again");				
			}
		}
		for (int fi = 0; fi < _frameList.Length; ++fi) {
			_frameList[fi].Mesh = new Mesh();
			int moduleCount = _frameList[fi].ModuleList.Length;
			_frameList[fi].Mesh.name = _frameList[fi].Name;
			Vector3[] vertices = new Vector3[moduleCount*4];
			Vector2[] uvs = new Vector2[moduleCount*4];
			int[] tris = new int[moduleCount*6]; // 6 indices per module ( 2 tris )

			
			for (int i = 0; i < moduleCount; i++) {
				if (!GetMesh(vertices, uvs, tris, i, _frameList[fi].ModuleList[i], _frameList[fi].ModuleList[i].Flags)) {
					Debug.Log(string.Format("Texture null @ frame id: {0} module id: {1}", _frameList[fi].Id, _frameList[fi].ModuleList[i].ModuleId));
				}
			}
			
			_frameList[fi].Mesh.vertices = vertices;
			_frameList[fi].Mesh.uv = uvs;
			_frameList[fi].Mesh.triangles = tris;

			_frameList[fi].Mesh.RecalculateNormals();
		}
	}
	
	/// <summary>
	/// Returns null past the end of the list. The first request for a frame with no mesh rebuilds
	/// the meshes of all frames.
	/// </summary>
	public Mesh GetMeshOfFrame(int frameNum) {
		if (frameNum >= _frameList.Length) {
			return null;	
		}
		if (_frameList[frameNum].Mesh == null) {
			GenerateMeshes();
		}
		return _frameList[frameNum].Mesh;
	}
	
	/// <summary>
	/// Fills slots moduleNum*4 to +3 of verts and uvs and moduleNum*6 to +5 of tris. Returns false
	/// and leaves them untouched when the module's image has no texture even after RecoverImages.
	/// </summary>
	public bool GetMesh(Vector3[] verts, Vector2[] uvs, int[] tris, int moduleNum, FrameModule frmModule, TransformFlag moduleFlag) {
		float w, h;
		
		// Anchors the quad at its top-left corner: it spans x 0 to w and y -h to 0, so source y
		// growing downward becomes negative mesh y. For w 16 and h 8 the corners are (0,-8),
		// (16,-8), (0,0) and (16,0).
		const float ox = 0.0f;
		const float oy = 1.0f;
		
		ModuleSpriteEntity.Module m = GetModuleByIndex(frmModule.ModuleIndex);
		Texture tex = GetTexture(m.ImageNum);

		if (tex == null) {
			RecoverImages();
			tex = GetTexture(m.ImageNum);
			if (tex == null) {
				return false;
			}
		}

		// UVs are fractions of the texture size, with v flipped because the rectangle's y counts
		// from the top and texture v from the bottom. Example: x 32, y 0, 16×8 on a 64×64 texture
		// gives u from 0.5 to 0.75 and v from 1 to 0.875.
		float u1 = m.RectArea.x / tex.width;
		float u2 = (m.RectArea.x + m.RectArea.width) / tex.width;
		float v1 = 1.0f - (m.RectArea.y / tex.height);
		float v2 = 1.0f - ((m.RectArea.y + m.RectArea.height) / tex.height);
		w = m.RectArea.width;
		h = m.RectArea.height;

		verts[moduleNum * 4] = new Vector3(ox * w * _unitConv, -oy*h*_unitConv, 0);
		verts[moduleNum * 4 + 1] = new Vector3((w - (ox * w)) * _unitConv, -oy*h*_unitConv, 0);
		verts[moduleNum * 4 + 2] = new Vector3((ox * w) * _unitConv, (h - oy*h)*_unitConv, 0);
		verts[moduleNum * 4 + 3] = new Vector3((w - (ox * w)) * _unitConv, (h - oy*h)*_unitConv, 0);
		
		// A quarter turn: swap x and y, negate y, then shift x by h to keep the top-left anchor.
		// For w 16 and h 8 the corners become (0,0), (0,-16), (8,0) and (8,-16), a quad h wide and
		// w tall.
		if ((moduleFlag & ModuleSpriteEntity.TransformFlag.Rot90) == TransformFlag.Rot90) {
			MathUtil.Swap(ref verts[moduleNum * 4].x, ref verts[moduleNum * 4].y);
			MathUtil.Swap(ref verts[moduleNum * 4 + 1].x, ref verts[moduleNum * 4 + 1].y);
			MathUtil.Swap(ref verts[moduleNum * 4 + 2].x, ref verts[moduleNum * 4 + 2].y);
			MathUtil.Swap(ref verts[moduleNum * 4 + 3].x, ref verts[moduleNum * 4 + 3].y);
			
			verts[moduleNum * 4].y *= -1f;
			verts[moduleNum * 4 + 1].y *= -1f;
			verts[moduleNum * 4 + 2].y *= -1f;
			verts[moduleNum * 4 + 3].y *= -1f;
			
			verts[moduleNum * 4].x  += h * _unitConv;
			verts[moduleNum * 4 + 1].x  += h * _unitConv;
			verts[moduleNum * 4 + 2].x  += h * _unitConv;
			verts[moduleNum * 4 + 3].x  += h * _unitConv;
		}
		
		// Frame-module offset in source pixels. Oy is subtracted because mesh y points up.
		verts[moduleNum * 4].x 		+= (frmModule.Ox) * _unitConv;
		verts[moduleNum * 4].y 		-= (frmModule.Oy) * _unitConv;
		verts[moduleNum * 4 + 1].x 	+= (frmModule.Ox) * _unitConv;
		verts[moduleNum * 4 + 1].y  -= (frmModule.Oy) * _unitConv;
		verts[moduleNum * 4 + 2].x  += (frmModule.Ox) * _unitConv;
		verts[moduleNum * 4 + 2].y  -= (frmModule.Oy) * _unitConv;
		verts[moduleNum * 4 + 3].x  += (frmModule.Ox) * _unitConv;
		verts[moduleNum * 4 + 3].y  -= (frmModule.Oy) * _unitConv;
		
		// Flips swap texture coordinates instead of moving vertices, so the quad keeps its place.
		if ((moduleFlag & ModuleSpriteEntity.TransformFlag.FlipX) == TransformFlag.FlipX) {
			MathUtil.Swap(ref u1, ref u2);
		}
		if ((moduleFlag & ModuleSpriteEntity.TransformFlag.FlipY) == TransformFlag.FlipY) {
			MathUtil.Swap(ref v1, ref v2);
		}
		
		// Vertices 0 and 1 take v2 and vertices 2 and 3 take v1, matching the bottom and top edges
		// of the unrotated quad.
		uvs[moduleNum * 4].x = u1;
		uvs[moduleNum * 4].y = v2;
		uvs[moduleNum * 4 + 1].x = u2;
		uvs[moduleNum * 4 + 1].y = v2;
		uvs[moduleNum * 4 + 2].x = u1;
		uvs[moduleNum * 4 + 2].y = v1;
		uvs[moduleNum * 4 + 3].x = u2;
		uvs[moduleNum * 4 + 3].y = v1;
	
		// Set triangle vertices, this needs to be done CLOCKWISE (when viewed from the LHS)
        tris[moduleNum * 6 + 0] = (moduleNum * 4) + 1;
        tris[moduleNum * 6 + 1] = (moduleNum * 4) + 0;
        tris[moduleNum * 6 + 2] = (moduleNum * 4) + 3;
        tris[moduleNum * 6 + 3] = (moduleNum * 4) + 3;
        tris[moduleNum * 6 + 4] = (moduleNum * 4) + 0;
        tris[moduleNum * 6 + 5] = (moduleNum * 4) + 2;	
		return true;
	}
	
	#endregion
}
