/*
 * Scene screen that shows one promoted game and a back button. Start loads strings if needed and
 * creates the back button. OnGUI then redraws everything each frame: backdrop, title, promo image
 * and back button. Clicking the promo image opens an external store page. Clicking back switches
 * to the LOADING state, which adds a shaded overlay while the main-menu scene loads.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour
{
	public Texture texBackDrop;
	public Texture texShadowBox;
	public Texture texTopFrame;
	public Texture texGameOnSpot;
	public Texture texGameOnSpotLabel;

	public GUISkin gs;
	
	private State _menuState;
	private float accumTime;
	private BackButton backButton;

	public MoreGames ()
	{
	}

	private void Start()
	{
		// Strings are loaded only once, so a language chosen later needs a reload elsewhere.
		if (!Strings.IsLoaded())
		{
			Strings.LoadFromResources( string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		// The static skin must be set before BackButton is constructed or drawn.
		BackButton.gs = gs;
		backButton = new BackButton(onBackClicked); 
		_menuState = State.NORMAL;
	}

	private void OnGUI()
	{
		GUI.DrawTexture(new Rect(0f, 0f, texBackDrop.width, texBackDrop.height), texBackDrop, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(0f, 0f, texTopFrame.width, texTopFrame.height), texTopFrame);
		
		// Used as the title label's height: 24 on low-definition screens, 40 otherwise.
		int labelFontSize = ConfigParams.ScreenIsLD() ? 24 : 40 ;

		// The background-style label is drawn 2 pixels up and left of the main one, giving the
		// title a shadow.
		GUI.Label (new Rect( 4f, 0f, Screen.width, labelFontSize), Strings.Get(StringConsts.MENU_MOREGAMES), gs.GetStyle("mainMenuLabelBigHDBkg"));
		GUI.Label (new Rect( 6f, 2f, Screen.width, labelFontSize), Strings.Get(StringConsts.MENU_MOREGAMES), gs.GetStyle("mainMenuLabelBigHD"));

		GUI.DrawTexture(new Rect(Screen.width/2-(texGameOnSpot.width/2), Screen.height/2-(texGameOnSpot.height/2), texGameOnSpot.width, texGameOnSpot.height), texGameOnSpot);
		GUI.DrawTexture(new Rect(Screen.width/2-(texGameOnSpotLabel.width/2), Screen.height*0.85f, texGameOnSpotLabel.width, texGameOnSpotLabel.height), texGameOnSpotLabel);
		// An invisible button with the same rect as the promo image makes the whole image
		// clickable.
		if (GUI.Button(new Rect(Screen.width/2-(texGameOnSpot.width/2), Screen.height/2-(texGameOnSpot.height/2), texGameOnSpot.width, texGameOnSpot.height), string.Empty, gs.GetStyle("InvisibleButton")))
		{
			Application.OpenURL("https://market.android.com/details?id=com.telvenia.fallingfred");
		}

		backButton.Draw();

		// The overlay is drawn last so it covers every other element, including the back button.
		if(_menuState == State.LOADING)
		{
			drawLoadingScreen();
		}
	}

	private void onBackClicked()
	{
		// Setting LOADING before LoadLevel lets the following OnGUI calls show the overlay until
		// the scene changes.
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}

	private void drawLoadingScreen()
	{
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), texShadowBox);
		GUI.Label(new Rect(1f, 1f, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelBkg"));
		GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelRed"));
	}

	private enum State
	{
		NORMAL = 0,
		LOADING = 1
	}
}
