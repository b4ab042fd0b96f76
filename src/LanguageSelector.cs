/*
 * Shows three language buttons. A press stores the chosen code under the PSYCHOLANG preference and
 * loads the menu scene.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour {

	public GUISkin gs;
	
	private const float BUTTON_WIDTH = 100;
	private const float BUTTON_HEIGHT = 100;
	
	void OnGUI()
	{
		// The 100-pixel buttons are centred vertically and on the quarter, half and three-quarter
		// lines. An 800-pixel screen gives centres at 200, 400 and 600.
		float btY = (Screen.height >> 1) - (BUTTON_HEIGHT / 2) ;
		float fracX = (Screen.width / 4f);
		
		if(GUI.Button(new Rect(fracX - (BUTTON_WIDTH / 2), btY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty, gs.GetStyle("LangEN")))
		{
			PlayerPrefs.SetString("PSYCHOLANG","en");
			Application.LoadLevel("SceneMenuDemo");
		}
		
		if(GUI.Button(new Rect(fracX * 2 - (BUTTON_WIDTH / 2), btY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty, gs.GetStyle("LangES")))
		{
			PlayerPrefs.SetString("PSYCHOLANG","es");
			Application.LoadLevel("SceneMenuDemo");
		}
		
		if(GUI.Button(new Rect(fracX * 3 - (BUTTON_WIDTH / 2), btY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty, gs.GetStyle("LangFR")))
		{
			PlayerPrefs.SetString("PSYCHOLANG","fr");
			Application.LoadLevel("SceneMenuDemo");
		}
	}
}
