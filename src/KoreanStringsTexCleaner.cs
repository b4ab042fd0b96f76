/*
 * Survives scene loads and deletes all StringUtil string textures after each level loads.
 */
using UnityEngine;

public class KoreanStringsTexCleaner : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad (this);
	}
	
	void OnLevelWasLoaded()
	{
		StringUtil.DeleteAllStringTexs ();
	}
}
