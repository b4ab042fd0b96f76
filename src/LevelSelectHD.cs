/*
 * Draws the HD asylum selection screen with immediate-mode GUI: four invisible buttons over fixed
 * rectangles, which differ on iPhone 4 screens, pick areas 0–3, and locked areas ignore taps.
 * Picking an area hides the area sprites. If the area equals blinkLevelNum, the screen switches to
 * an intro state; otherwise it enables LevelSelectLvl or LevelSelectLvlHD for that area and
 * disables itself. The intro state shows the area's picture with shadow bars that Update animates,
 * and a tap there loads room 0. The message box and loading overlay are drawn on top in any state.
 */
using UnityEngine;
 
public class LevelSelectHD : MonoBehaviour 
{
    private const int BACK_BUTTON_WIDTH = 64;
    private const int BACK_BUTTON_HEIGHT = 64;

    public GameObject backdrop;
	public Texture topFrame;
	public GameObject[] levelIcons;
	GameObject lvlSelectSprites;
	public Texture[] texLvlIntro;
	public GUISkin gs;
	public Texture texShadowBox;
	
    Rect rectW1;
	Rect rectW2;
	Rect rectW3;
	Rect rectW4;
	
	State _state;
	enum State { NORMAL, ANIM_NEW_LEVEL, LVL_INTRO };
	float accumTime = 0;
	int introBarsYPos = 0;
	
    bool _showingMsg;
    MsgBox _msgBox;
	bool _isLoading;
	BackButton backButton;
	
	/// <summary>
	/// Area index whose selection shows the intro screen instead of the room picker; -1 matches
	/// none of areas 0–3.
	/// </summary>
	int blinkLevelNum = -1;
	
	 // Use this for initialization
    void Start()
	{	
		// An orthographic size of half the screen height makes one world unit equal one pixel, so
		// the sprites line up with the pixel rectangles below.
		Camera.mainCamera.orthographicSize = Screen.height/2F;
		if(ConfigParams.ScreenIsIPhone4())
		{
			Camera.mainCamera.transform.position = new Vector3(Camera.mainCamera.transform.position.x, -40,  Camera.mainCamera.transform.position.z);
		}
		lvlSelectSprites = GameObject.Find("LevelSelectSprites");
		backdrop.active = true;
		
		// Hit areas over the four area sprites, in GUI coordinates with the origin at top left;
		// rectW1 is area 0 and rectW4 is area 3.
		if(ConfigParams.ScreenIsIPhone4())
		{
        	rectW1 = new Rect(55, 250+0, 180, 140); 
	        rectW2 = new Rect(260, (460+0), 180, 150); 
	        rectW3 = new Rect(540, (130+0), 180, 160); 
	        rectW4 = new Rect(560, (420+0), 200, 170); 
		}
		else
		{
        	rectW1 = new Rect(80, 380+0, 180, 140); 
	        rectW2 = new Rect(280, (560+0), 180, 150); 
	        rectW3 = new Rect(560, (240+0), 180, 140); 
	        rectW4 = new Rect(600, (540+0), 190, 160); 
		}
        _showingMsg = false;
        _msgBox = gameObject.GetComponent(typeof(MsgBox)) as MsgBox;
		_isLoading = false;
		
		// Strings load only when not loaded yet; the path comes from the language, so a language
		// of en reads Strings/strings-en.
		if (!Strings.IsLoaded())
		{
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		// BackButton.gs is static, so it is set before the button is built; LevelSelectLvl sets it
		// again when it is enabled.
		BackButton.gs = gs;
		backButton = new BackButton(new OnMenuItemClick(onBackClicked));
		
		LevelSprRefs sprSelect = lvlSelectSprites.GetComponent<LevelSprRefs>();
		sprSelect.EnableSprites();

		MaterialAnim matAnim = gameObject.GetComponent<MaterialAnim>();
		// Only area 0 can blink here; the animation's callback onBlinkFinish sets the state back
		// to NORMAL.
		if(blinkLevelNum == 0)
		{
			matAnim.AnimMaterial(sprSelect.sprLevel0.renderer.material, Color.white, Color.yellow, 6, 1.5F, new MaterialAnimHandler(onBlinkFinish));
		}
	}
	
	void OnGUI()
	{
		switch(_state)
		{
			case State.NORMAL:
				if(ConfigParams.ScreenIsIPhone4())
				{
					GUI.DrawTexture(new Rect(0, 0, topFrame.width, topFrame.height), topFrame);
				}
								
	            // Each text is drawn twice: a backing style first, then the main style 2 px right
	            // and down, which gives a shadowed label.
	            GUI.Label(new Rect(4, 8 , Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigHDBkg"));
				GUI.Label(new Rect(6, 10 , Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigHD"));
	        
				backButton.Draw();
				
				// GUI.Button returns true in the event pass where the tap ends; the empty text and
				// invisible style leave only a hit area over the sprite.
				if (GUI.Button(rectW1, string.Empty,gs.GetStyle("InvisibleButton")))
	            {
					onLevel1Selected();
				}
				if (GUI.Button(rectW2, string.Empty,gs.GetStyle("InvisibleButton")))
	            {
					onLevel2Selected();
				}
				if (GUI.Button(rectW3, string.Empty,gs.GetStyle("InvisibleButton")))
	            {
					onLevel3Selected();
				}
				if (GUI.Button(rectW4, string.Empty,gs.GetStyle("InvisibleButton")))
	            {
					onLevel4Selected();
				}
			break;
			
			case State.LVL_INTRO:
				// LVL_INTRO is entered only from a handler where blinkLevelNum equals that area,
				// so the index is 0–3 here; the picture is drawn at its own size from the top
				// left.
				GUI.DrawTexture(new Rect(0, 0, texLvlIntro[blinkLevelNum].width, texLvlIntro[blinkLevelNum].height), texLvlIntro[blinkLevelNum]);
				// Black bars grow down from the top and up from the bottom to introBarsYPos
				// pixels.
				GUI.DrawTexture(new Rect(0, 0, Screen.width, introBarsYPos), texShadowBox);
				GUI.DrawTexture(new Rect(0, Screen.height-introBarsYPos, Screen.width, introBarsYPos), texShadowBox);
				// Title string ids are laid out in area order, so area n uses WELCOME_ASYLUM_1 plus n.
				GUI.Label(new Rect(4, 4, Screen.width, 40), Strings.Get(StringConsts.WELCOME_ASYLUM_1 + blinkLevelNum), gs.GetStyle("WelcomeTitleBkg"));
				GUI.Label(new Rect(6, 6 , Screen.width, 40), Strings.Get(StringConsts.WELCOME_ASYLUM_1 + blinkLevelNum), gs.GetStyle("WelcomeTitle"));
		        GUI.Label(new Rect(1, Screen.height-39 , Screen.width, Screen.height), Strings.Get(StringConsts.MENU_TAP_TO_CONTINUE), gs.GetStyle("mainMenuLabelBkg"));
	            GUI.Label(new Rect(0, Screen.height-40 , Screen.width, Screen.height), Strings.Get(StringConsts.MENU_TAP_TO_CONTINUE), gs.GetStyle("mainMenuLabel"));

				// A tap anywhere records area blinkLevelNum and room 0, raises the loading overlay
				// and starts loading that room of world 0.
				if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty,gs.GetStyle("InvisibleButton")))
	            {
					SoundManager.PlaySound((int)sndType.SND_MENU_CLICK);
					NowPlaying.levelNum = blinkLevelNum;		
					NowPlaying.roomNum = 0;								
		 			_isLoading = true;
				    GameManager.GoToLevel(GameState.GetRoomName(0, NowPlaying.levelNum, NowPlaying.roomNum));
				}
			break;
			
		}
		// These are drawn after the state switch so the message box, and above it the loading
		// overlay, cover either screen.
		if(_showingMsg)
		{
			 _msgBox.Draw();
		}

        if (_isLoading)
		{
			drawLoadingScreen();
		}
	}
	
	void Update()
	{
		if(_state == State.LVL_INTRO)
		{			
			accumTime += Time.deltaTime;
			// Mathf.Lerp clamps t, so the bars reach 55 px after 0.5 s; at 0.25 s they are
			// (int)27.5 = 27 px.
			introBarsYPos = (int)Mathf.Lerp(0, 55, accumTime/0.5F);	
		}
	}
	
	//*** MESSAGE ***
    void OnCloseMsg()
	{
		_showingMsg = false;
	}
	  
    //*** LOADING ***
    void drawLoadingScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
        // Screen.height >> 1 is half the height: at 640 px the band spans 290 to 350, and the
        // labels sit near 310.
        GUI.DrawTexture(new Rect(0, (Screen.height >> 1)-30, Screen.width, 60), texShadowBox);

        GUI.Label(new Rect(1, (Screen.height >> 1) - 11, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelBkg"));
        GUI.Label(new Rect(0, (Screen.height >> 1) - 10, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelRed"));
    }
	
	//*** CALLBACKS ***
	void onBackClicked()
	{
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	/// <summary>
	/// Area 0 has no lock check and is always selectable.
	/// </summary>
	void onLevel1Selected()
	{
		lvlSelectSprites.GetComponent<LevelSprRefs>().DisableSprites();
		if(blinkLevelNum == 0)
		{
			accumTime = 0F;
			SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
			_state = State.LVL_INTRO;
		}
		else
		{
			// The room picker is chosen by ScreenIsHD and must be on this GameObject;
			// EnableForLevel enables it, and disabling this component then stops its OnGUI and
			// Update.
			NowPlaying.levelNum = 0;
			if(!ConfigParams.ScreenIsHD())
			{	
				LevelSelectLvl levelSelect = gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
				levelSelect.EnableForLevel(0, 0);
			}
			else
			{
				LevelSelectLvlHD levelSelect = gameObject.GetComponent(typeof(LevelSelectLvlHD)) as LevelSelectLvlHD;
				levelSelect.EnableForLevel(0, 0);
			}
			enabled = false;
		}		
	}
	
	
	void onLevel2Selected()
	{
		// A locked area returns before the sprites are hidden, so the tap has no effect.
		if(!GameState.IsLevelEnabled(0, 1))
		{
			return;
		}
		lvlSelectSprites.GetComponent<LevelSprRefs>().DisableSprites();
		if(blinkLevelNum == 1)
		{
			accumTime = 0F;
			SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
			_state = State.LVL_INTRO;
		}
		else
		{
			NowPlaying.levelNum = 1;
			if(!ConfigParams.ScreenIsHD())
			{	
				LevelSelectLvl levelSelect = gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
				levelSelect.EnableForLevel(0, 1);
			}
			else
			{
				LevelSelectLvlHD levelSelect = gameObject.GetComponent(typeof(LevelSelectLvlHD)) as LevelSelectLvlHD;
				levelSelect.EnableForLevel(0, 1);
			}
			enabled = false;			
		}		
	}

	void onLevel3Selected()
	{
		// Same flow as onLevel2Selected for area 2, which is gated by IsLevelEnabled(0, 2).
		if(!GameState.IsLevelEnabled(0, 2))
		{
			return;
		}
		
		lvlSelectSprites.GetComponent<LevelSprRefs>().DisableSprites();
		if(blinkLevelNum == 2)
		{
			accumTime = 0F;
			SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
			_state = State.LVL_INTRO;
		}
		else
		{
			NowPlaying.levelNum = 2;
			if(!ConfigParams.ScreenIsHD())
			{	
				LevelSelectLvl levelSelect = gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
				levelSelect.EnableForLevel(0, 2);
			}
			else
			{
				LevelSelectLvlHD levelSelect = gameObject.GetComponent(typeof(LevelSelectLvlHD)) as LevelSelectLvlHD;
				levelSelect.EnableForLevel(0, 2);
			}
			enabled = false;	
		}		
	}
	
	void onLevel4Selected()
	{
		// Same flow for area 3, which is gated by IsLevelEnabled(0, 3).
		if(!GameState.IsLevelEnabled(0, 3))
		{
			return;
		}		
		
		lvlSelectSprites.GetComponent<LevelSprRefs>().DisableSprites();
		if(blinkLevelNum == 3)
		{
			accumTime = 0F;
			SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
			_state = State.LVL_INTRO;
		}
		else
		{
			NowPlaying.levelNum = 3;
			if(!ConfigParams.ScreenIsHD())
			{	
				LevelSelectLvl levelSelect = gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
				levelSelect.EnableForLevel(0, 3);
			}
			else
			{
				LevelSelectLvlHD levelSelect = gameObject.GetComponent(typeof(LevelSelectLvlHD)) as LevelSelectLvlHD;
				levelSelect.EnableForLevel(0, 3);
			}
			enabled = false;	
		}	
	}
	
	void onLevelDisSelected()
	{
		_showingMsg = true;
        _msgBox.Show(StringConsts.ASYLUM_LOCKED, 3F, new OnCloseMsgBox(OnCloseMsg));		
	}
	
	//*** CALLBACKS ***	
	private void OnMsgBoxDone()
	{
		lvlSelectSprites = GameObject.Find("LevelSelectSprites");
		LevelSprRefs sprSelect = lvlSelectSprites.GetComponent<LevelSprRefs>();
		sprSelect.EnableSprites();

		MaterialAnim matAnim = gameObject.GetComponent<MaterialAnim>();
		if(blinkLevelNum == 1)
		{
			matAnim.AnimMaterial(sprSelect.sprLevel1.renderer.material, Color.white, Color.yellow, 6, 1.5F, new MaterialAnimHandler(onBlinkFinish));
		}
		else if(blinkLevelNum == 2)
		{
			matAnim.AnimMaterial(sprSelect.sprLevel2.renderer.material, Color.white, Color.yellow, 6, 1.5F, new MaterialAnimHandler(onBlinkFinish));
		}
		else if(blinkLevelNum == 3)
		{
			matAnim.AnimMaterial(sprSelect.sprLevel3.renderer.material, Color.white, Color.yellow, 6, 1.5F, new MaterialAnimHandler(onBlinkFinish));
		}
	}
	
	/// <summary>
	/// Runs once MaterialAnim finishes a blink and returns the screen to its normal buttons.
	/// </summary>
	void onBlinkFinish()
	{
		_state = State.NORMAL;
	}
}
