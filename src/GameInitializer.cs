/*
 * Loads the language setting, then starts and checks a RateUs session on the scene's RateUs
 * object, which must exist. It then loads that language's strings if none are loaded yet.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ConfigParams.GetLanguage();
		GameObject go = GameObject.Find("RateUs");
		RateUs ru = go.GetComponent<RateUs>();
		RateUs.SessionStart();
		ru.Check();
		if(!Strings.IsLoaded()){
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
	}
}
