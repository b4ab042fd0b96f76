/*
 * Serves sprite materials by name from an array filled on the component. The instance is captured
 * in Awake or, if none has woken, looked up on a scene object named AuroraSpriteManager.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialDictionary : MonoBehaviour
{

    private static MaterialDictionary _instance;
    public Material[] spriteMat;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Case-insensitive linear search that returns the first material whose name matches; gives
    /// null when no instance exists or nothing matches.
    /// </summary>
    public static Material GetMaterial(string name)
    {
        if (_instance == null)
        {
            getInstance();

            if (_instance == null)
            {
                Debug.Log("[ERROR] There is not any MaterialDictionary instance in the scene.");
                return null;
            }
        }

        for (int i = 0; i < _instance.spriteMat.Length; i++)
        {
            if (string.Compare(_instance.spriteMat[i].name, name, true) == 0)
            {
                return _instance.spriteMat[i];
            }
        }

        return null;
    }

	private static void getInstance()
	{
		// Only an object with exactly this name is searched; a MaterialDictionary on any other
		// object is not found.
		GameObject spriteManager = GameObject.Find("AuroraSpriteManager");
		if (spriteManager == null)
			return;
		_instance = spriteManager.GetComponent(typeof(MaterialDictionary)) as MaterialDictionary;
	}
}
