/*
 * Builds sprite GameObjects from a sprite entity loaded by name. One path starts from an empty
 * object and adds components at runtime; the other clones the auroraSprite prefab held on a scene
 * instance. Both paths attach the entity to ModuleSprite, take the material named by texture 0
 * from MaterialDictionary and show the mesh of frame 0. The prefab overloads read the static
 * instance that Awake stores, so an object with this component must have awoken before they are
 * called.
 */
using UnityEngine;

/**
 * Creator of Aurora Sprite
 * Just like you already know, you cannot create a MonoBehaviour object, since it has no constructor. 
 * Therefore, we need to call the Instantiate() to bypass that. 
 * But once you have done that, the MonoBehaviour would "Auto Start" per you have set.
 */
[ExecuteInEditMode]
public class AuroraSpriteCreator : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the last instance to wake wins; while it is null the prefab overloads throw
	/// a NullReferenceException.
	/// </summary>
	private static AuroraSpriteCreator _instance;
	public GameObject auroraSprite;

	
	private void Awake()
	{
		_instance = this;	
	}
	
	public static ModuleSprite CreateSprite(string sprName)
	{
		ModuleSpriteEntity mse = ModuleSpriteEntityManager.LoadAuroraSprite(sprName);
		if (mse == null)
		{
			Debug.Log("Cannot load sprite");
			return null;
		}
		
		GameObject sprObj = new GameObject(sprName);
		
		ModuleSprite ms = sprObj.AddComponent(typeof(ModuleSprite)) as ModuleSprite;
		ms.SetModuleSpriteEntity(mse);
		
		MeshRenderer mr = sprObj.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		mr.sharedMaterial = MaterialDictionary.GetMaterial(mse.GetTextureName(0));
		
		MeshFilter mf = sprObj.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mf.sharedMesh = mse.GetMeshOfFrame(0);
		
		sprObj.name = sprName;		
		
		return ms;
	}
	
	public static GameObject CreateSprite()
	{
		return (GameObject)Instantiate(_instance.auroraSprite);
	}
	
	public static GameObject CreateSprite(Vector3 pos)
	{
		return CreateSprite(pos, Quaternion.Euler(Vector3.zero));
	}
	
	public static GameObject CreateSprite(Vector3 pos, Quaternion rot)
	{
		return (GameObject)Instantiate(_instance.auroraSprite, pos, rot);
	}
	
	
	public static ModuleSprite ImportSprite(string sprName)
	{
		return ImportSprite(sprName, string.Empty);
	}
	
	public static ModuleSprite ImportSprite(string sprName, string animName)
	{
		ModuleSpriteEntity mse = ModuleSpriteEntityManager.LoadAuroraSprite(sprName);
		if (mse == null)
		{
			Debug.Log("Cannot load sprite");
			return null;
		}

		// Relies on the cloned prefab already carrying ModuleSprite, MeshRenderer and MeshFilter;
		// GetComponent only finds them and never adds new ones.
		GameObject sprObj = CreateSprite();
		
		ModuleSprite ms = sprObj.GetComponent(typeof(ModuleSprite)) as ModuleSprite;		
		ms.SetModuleSpriteEntity(mse);
		
		MeshRenderer mr = sprObj.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
		mr.sharedMaterial = MaterialDictionary.GetMaterial(mse.GetTextureName(0));
		
		MeshFilter mf = sprObj.GetComponent(typeof(MeshFilter)) as MeshFilter;
		mf.sharedMesh = mse.GetMeshOfFrame(0);
		if (mf.sharedMesh == null)
			Debug.Log ("mf.sharedMesh is null");
		
		sprObj.name = sprName;
		sprObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		// An empty name, which ImportSprite(string) passes, leaves the sprite showing frame 0
		// without starting any animation.
		if (animName != string.Empty)
		{
			ms.SetAnim(animName);
			ms.Play();
		}
		
		return ms;
	}
}
