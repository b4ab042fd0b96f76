/*
 * Shows a one-screen victory message: a centred picture sized through ScreenUtil, a title, a body
 * text on a shaded strip, and a back button. A tap anywhere outside the bottom 80 pixels, or on
 * the back button, loads the main menu behind a loading overlay. On the first Update it starts
 * music track 2 and asks SolnoLio to unlock an achievement.
 */
using UnityEngine;

public class LevelBuddyBoxWin : MonoBehaviour
{
	public Texture	texDateWithMental, texShadowBox;
	public GUISkin 	gs;
	public GUIStyle	styleTitle, styleBody;

	/*********************************************************************************/	
			
	private bool	isLoading;
	private BackButton	backButton;
    private bool	msgBoxClosed = false;
	private float	accumTime = 0.0f;
	
	// Just to make sure we only play the victory sound once.
	private bool	triggerMusic = true;
	
	/*********************************************************************************/	
	
	void Start()
	{
		if (!Strings.IsLoaded())
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		BackButton.gs = gs;
		backButton = new BackButton(onBackClicked);
	}
	
	///////////////////////////////////////////////////////////////////////
	
	private void OnGUI()
	{
		int width, height;

		// ScreenUtil supplies the width and height for the texture's size, and the picture is
		// centred using those values.
		ScreenUtil.GetTexWidthAndHeight(texDateWithMental.width, texDateWithMental.height, out width, out height);

		GUI.DrawTexture(new Rect((Screen.width>>1) - (width>>1),(Screen.height>>1) - (height>>1),width,height), texDateWithMental, ScaleMode.StretchToFill);

		StringUtil.DrawLabel( 
			            new Rect(0, 24, Screen.width, 40), 
				        StringConsts.BUDDY_CHALLENGE_COMPLETED, 
						styleTitle, null);

		GUI.DrawTexture(new Rect(0,Screen.height - 140,Screen.width,100), texShadowBox);
		
		StringUtil.DrawLabel( 
				            new Rect(20, Screen.height - 140, Screen.width-(20*2), 100), 
							StringConsts.BUDDY_CHALLENGE_COMPLETED_TITLE, 
							styleBody, null);
		
		// invisible button to close dialog
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height - 80), string.Empty, gs.GetStyle("InvisibleButton"))) 
		{
			// Both this full-screen button and backButton end in onBackClicked.
			SoundManager.PlaySound(0);
			onBackClicked();
		}
		
		backButton.Draw();
		if (isLoading)
            drawLoadingScreen();
	}
			
    void Update() {

        //
		// First time, trigger victory sound and SolnoLio achievement.
		//
	    if (triggerMusic)
		{
			// The flag is cleared before the calls, so even if one of them throws, the block is
			// not run again.
			triggerMusic = false;
			SoundManager.PlayMusic(2);
			// The unlock sound plays only when the unlock call returns true.
			if (SolnoLio.UnlockAchievement("ACH05_RD", StringConsts.ACH_UNLOCKED))
				SoundManager.PlaySound(4);
		}
    }

    private void OnClose() {
        msgBoxClosed = true;
    }
	
	private void drawLoadingScreen()
	{
        GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),texShadowBox);
        GUI.DrawTexture(new Rect(0,(Screen.height>>1) - 30,Screen.width,60), texShadowBox);

		StringUtil.DrawLabel( 
			new Rect(0, (Screen.height>>1) - 20, Screen.width, Screen.height), 
			StringConsts.MENU_LOADING, 
			gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));						

	}
	
	
	private void onBackClicked()
	{
		// isLoading makes OnGUI draw the loading overlay on each frame until the new scene
		// replaces this one.
		isLoading = true;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	
	/*********************************************************************************/	
}
