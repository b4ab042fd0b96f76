/*
 * Loads the localized string table in Awake unless Strings already reports it loaded.
 */
using UnityEngine;

// this is used when the game starts from a level other than the first one
public class StandAloneLoader : MonoBehaviour
{
	void Awake()
	{
		if(!Strings.IsLoaded())
		{
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
	}
}
