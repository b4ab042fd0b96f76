/*
 * Keeps itself alive across scene loads and decides how the game reaches its main menu: on Android
 * it starts a license authorization with gameAppID and waits for Response, and elsewhere it goes
 * straight on. OnGUI draws an error dialog whose OK button quits when showError is set. While
 * loadMainMenuScene is true, OnGUI loads the main menu on the first pass and draws a loading label
 * on every pass until OnLevelWasLoaded clears the flag.
 */
using UnityEngine;

public class ARMLicenseListener : MonoBehaviour {

	public string gameAppID;
	public GUIStyle loadingTextStyle;
	
	//ARMLicense Dialog
	Texture dlg;
	Texture dlgMsg;
	//license res code
	int resCode;
	
	//show alert
	bool showError;

	//loading message box
	bool loadMainMenuScene;
	int loadingUpdateCount;
	
	void Start () 
	{
		// Kept alive so that OnLevelWasLoaded still runs after the main menu replaces this scene.
		DontDestroyOnLoad(this);
		if(Application.platform == RuntimePlatform.Android)
		{
			LicenseManager.Authorize(gameAppID);
		}
		else
		{
			loadMainMenuScene = true;
		}
	}
	
	void OnGUI()
	{
		if(showError)
		{
			if(dlg == null)
			{
				dlg = Resources.Load("ARMLicense/armLicenseDialog",typeof(Texture)) as Texture;
			}
			
			// Centres the dialog vertically: on a 480-pixel-high screen, a 200-pixel texture
			// starts at y 140.
			int initialDrawingPosY = Screen.height/2 - (int)dlg.height/2;
			
			GUI.DrawTexture(new Rect(Screen.width/2 - (int)dlg.width/2, 
			                                        initialDrawingPosY , dlg.width,
			                                        dlg.height), dlg);

			if(dlgMsg != null)
			{
				int msgImageCalc = (int)(Screen.height/2 - dlgMsg.height/2);
				GUI.DrawTexture(new Rect(Screen.width/2  - (int)dlgMsg.width/2, 
				                                        msgImageCalc , dlgMsg.width,
				                                        dlgMsg.height), dlgMsg);
			}
			
			float btnWidth = dlg.width * 0.90f;
			float btnHeight = dlg.height*0.20f;
			float btnPosTmp = Screen.width/2 - (btnWidth/2);
			
			// The button is 90% of the dialog's width and 20% of its height, and its bottom sits
			// 10 pixels above the dialog's bottom edge.
			if(GUI.Button(new Rect(btnPosTmp, initialDrawingPosY + dlg.height - btnHeight - 10, btnWidth,btnHeight),
			              					"OK"))
			{
				Application.Quit();
			}
		}
		if(loadMainMenuScene)
		{
			loadingUpdateCount ++;
			// The counter is never reset, so only the first GUI pass ever loads the level.
			if(loadingUpdateCount == 1)
			{
				Application.LoadLevel(ConfigParams.SceneMainMenu);
			}
			drawLoadingScreen();
		}
	}
	
	// The scene it loads is there: the loading text goes.
	void OnLevelWasLoaded(int level)
	{
		HideLoadingMessage();
	}
	
	public void Response(string code)
	{
		// Any code lets the main menu load, since the value is not inspected.
		loadMainMenuScene = true;
	}
	
	private void drawLoadingScreen()
	{
		StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1)-20, Screen.width, Screen.height), StringConsts.MENU_LOADING, loadingTextStyle, null);
	}
	public void HideLoadingMessage()
	{
		loadMainMenuScene = false;
	}
}
