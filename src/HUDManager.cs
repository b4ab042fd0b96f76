/*
 * Draws the in-game HUD with Unity's immediate-mode GUI: a settings button in the top-right
 * corner, a settings panel that slides down from above the screen, and yes/no boxes that confirm
 * resetting the level or leaving it. Start picks one of two texture sets and sizes by screen
 * width. OnGUI redraws everything on each GUI event, and Update turns the Escape key into the same
 * open/close toggle as the corner button. Two private fields steer what OnGUI draws: settingsState
 * holds the slide stage and settPage picks the panel view or a confirmation box. Volume and
 * game-mode choices are written to ConfigParams or GameMode and saved through GamePrefs.SavePrefs.
 */
using UnityEngine;



public class HUDManager : MonoBehaviour 
{
	
	/// <summary>
	/// Size of the corner settings button; Start overwrites these starting values with the size for
	/// the chosen texture set.
	/// </summary>
	int SETT_WIDTH = 81;
	int SETT_HEIGHT = 59;
	
	/// <summary>
	/// Size of each Yes/No button in the confirmation boxes; zero until Start sets them.
	/// </summary>
	int BUTTON_WIDTH;
	int BUTTON_HEIGHT;
	
	/// <summary>
	/// Size of each panel button; Start replaces both from the loaded button texture, so these
	/// starting values only hold before Start runs.
	/// </summary>
	int PANEL_BUT_WIDTH = 211;
	int PANEL_BUT_HEIGHT = 32;
	
	/// <summary>
	/// Copied from the panel texture in Start and used for horizontal centring and as the slide
	/// distance.
	/// </summary>
	int texPanelWidth;
	int texPanelHeight;
	
	/// <summary>
	/// Replaced in Start by the message box texture's size, which drives the box's centring and
	/// button heights.
	/// </summary>
	int msgBoxPanelWidth = 338;
	int msgBoxPanelHeight = 116;
	
	/// <summary>
	/// Stage of the panel's slide. OPENING and CLOSING last until accumTime reaches 1, then OnGUI
	/// moves to OPENED or CLOSED; Escape and the corner button act only from CLOSED or OPENED, so a
	/// slide can't be reversed halfway.
	/// </summary>
	enum SettState
	{
		CLOSED,
		OPENING,
		CLOSING,
		OPENED
	}
	
	
	/// <summary>
	/// View chosen by OnGUI. Every value other than DEFAULT is entered from a clickable panel
	/// button, so only while settingsState is OPENED; the No buttons and OnCloseHowToPlay set it
	/// back to DEFAULT.
	/// </summary>
	enum SettPage
	{
		DEFAULT,
		HOWTOPLAY,
		RESETCONFIRM, 
		EXITCONFIRM,
		EXIT_TO_LS_CONFIM
	}
	
	/// <summary>
	/// Set in Awake; the static methods below read it, so they need a component whose Awake has
	/// already run.
	/// </summary>
	static HUDManager instance;
	
	private SettPage settPage = SettPage.DEFAULT;	

	/// <summary>
	/// settings has its backgrounds replaced in Start, so it has to be assigned in the Inspector or
	/// Start throws before any size is set.
	/// </summary>
	public GUIStyle settings, textStyle, textStyleBack, textStyleC, textStyleBackC, textHelp, textHelpBack;
	public GUIStyle textStyleRD, textStyleBackRD, textStyleC_RD, textStyleBackC_RD;
	
	/// <summary>
	/// Chosen in Start from the RD or the plain centred styles; used for the panel button labels
	/// and the confirmation questions.
	/// </summary>
	private GUIStyle fontStyleC;
	private GUIStyle fontStyleBackC;
	
	public Texture texShadowBox;
	public Texture texSettingsDisabled;
	
	public GUISkin gs;
	
	/// <summary>
	/// settingsState and accumTime are shared by OnGUI, Update and the button handlers; every
	/// switch into OPENING or CLOSING resets accumTime to 0 first.
	/// </summary>
	SettState settingsState = SettState.CLOSED;
	/// <summary>
	/// Seconds into the current slide, used directly as the Lerp factor, so each slide takes about
	/// one second.
	/// </summary>
	float accumTime = 0f;
	
	public GUIStyle 	invisibleButton;
	
	Texture texPanel;
	Texture texButtonPanel;
	
	Texture texTimedMode;
	Texture texRelaxMode;
	Texture texTimedModeOn;
	Texture texRelaxModeOn;
	
	Texture texEffectHi, texEffectLow, texEffectOff;
	Texture texMusicHi, texMusicLow, texMusicOff;
	
	Texture msgBoxPanel;
	
	int showingHelpPage = -1;	
	
	/// <summary>
	/// Changed through SetEnableState; while false, OnGUI shows only the greyed-out settings icon
	/// and Update ignores Escape.
	/// </summary>
	bool enableState = true;
	
	/// <summary>
	/// Fetched once in Start and used only by the Space shortcut in Update.
	/// </summary>
	CameraLimits camLimits;
	
	void Awake()
	{
		// The static accessors see whichever component ran Awake most recently.
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		// The Space shortcut in Update depends on the main camera carrying a CameraLimits
		// component.
		camLimits = Camera.mainCamera.GetComponent<CameraLimits>();

		// Screens wider than 480 pixels load the RD texture set with the larger button sizes and
		// RD font styles; all others load LD. Apart from the folder, both branches load the same
		// asset names.
		if (Screen.width > 480) //retina & HD
		{
			texPanel = Resources.Load("InGameGUI/RD/SettingsBackDrop", typeof(Texture2D)) as Texture;
			texTimedMode = Resources.Load("InGameGUI/RD/timed-OFF", typeof(Texture2D)) as Texture;
			texRelaxMode = Resources.Load("InGameGUI/RD/relax-OFF", typeof(Texture2D))as Texture;
			 
			texTimedModeOn = Resources.Load("InGameGUI/RD/timed-ON", typeof(Texture2D)) as Texture;
			texRelaxModeOn = Resources.Load("InGameGUI/RD/relax-ON", typeof(Texture2D)) as Texture;
					
			texEffectHi = Resources.Load("InGameGUI/RD/SoundHI", typeof(Texture2D)) as Texture;
			texEffectLow = Resources.Load("InGameGUI/RD/SoundLOW", typeof(Texture2D)) as Texture;		
			texEffectOff = Resources.Load("InGameGUI/RD/SoundOFF", typeof(Texture2D)) as Texture;
			
			texMusicHi = Resources.Load("InGameGUI/RD/MusicHI", typeof(Texture2D)) as Texture;
			texMusicLow = Resources.Load("InGameGUI/RD/MusicLOW", typeof(Texture2D)) as Texture;		
			texMusicOff = Resources.Load("InGameGUI/RD/MusicOFF", typeof(Texture2D)) as Texture;
		
			texButtonPanel = Resources.Load("InGameGUI/RD/panButton", typeof(Texture2D)) as Texture;
			
			msgBoxPanel = Resources.Load("InGameGUI/RD/msgboxPanel", typeof(Texture2D)) as Texture;
			
			texSettingsDisabled = Resources.Load("InGameGUI/RD/settingsdisabled", typeof(Texture2D)) as Texture;

			// The corner button's normal and pressed looks come from the same folder as the other
			// textures.
			settings.normal.background = Resources.Load("InGameGUI/RD/settings", typeof(Texture2D)) as Texture2D;
			settings.active.background = Resources.Load("InGameGUI/RD/settingson", typeof(Texture2D)) as Texture2D;
			
			
			SETT_WIDTH = 122;
			SETT_HEIGHT = 89;
			
			BUTTON_WIDTH = 225;
			BUTTON_HEIGHT = 80;
			
			fontStyleC = textStyleC_RD;
			fontStyleBackC = textStyleBackC_RD;
		}
		else//IP4 LD SD retina
		{		
			texPanel = Resources.Load("InGameGUI/LD/SettingsBackDrop", typeof(Texture2D)) as Texture;
			texTimedMode = Resources.Load("InGameGUI/LD/timed-OFF", typeof(Texture2D)) as Texture;
			texRelaxMode = Resources.Load("InGameGUI/LD/relax-OFF", typeof(Texture2D))as Texture;
			 
			texTimedModeOn = Resources.Load("InGameGUI/LD/timed-ON", typeof(Texture2D)) as Texture;
			texRelaxModeOn = Resources.Load("InGameGUI/LD/relax-ON", typeof(Texture2D)) as Texture;
					
			texEffectHi = Resources.Load("InGameGUI/LD/SoundHI", typeof(Texture2D)) as Texture;
			texEffectLow = Resources.Load("InGameGUI/LD/SoundLOW", typeof(Texture2D)) as Texture;		
			texEffectOff = Resources.Load("InGameGUI/LD/SoundOFF", typeof(Texture2D)) as Texture;
			
			texMusicHi = Resources.Load("InGameGUI/LD/MusicHI", typeof(Texture2D)) as Texture;
			texMusicLow = Resources.Load("InGameGUI/LD/MusicLOW", typeof(Texture2D)) as Texture;		
			texMusicOff = Resources.Load("InGameGUI/LD/MusicOFF", typeof(Texture2D)) as Texture;
		
			texButtonPanel = Resources.Load("InGameGUI/LD/panButton", typeof(Texture2D)) as Texture;
			
			msgBoxPanel = Resources.Load("InGameGUI/LD/msgboxPanel", typeof(Texture2D)) as Texture;
			
			texSettingsDisabled = Resources.Load("InGameGUI/LD/settingsdisabled", typeof(Texture2D)) as Texture;

			settings.normal.background = Resources.Load("InGameGUI/LD/settings", typeof(Texture2D)) as Texture2D;
			settings.active.background = Resources.Load("InGameGUI/LD/settingson", typeof(Texture2D)) as Texture2D;
			
			
			SETT_WIDTH = 81;
			SETT_HEIGHT = 59;
			
			BUTTON_WIDTH = 150;
			BUTTON_HEIGHT = 38;
			
			fontStyleC = textStyleC;
			fontStyleBackC = textStyleBackC;
		}
		
		// Panel and message box sizes come from the loaded textures, so changing a texture resizes
		// the layout; a resource that fails to load leaves the field null and these reads throw.
		texPanelWidth = texPanel.width;
		texPanelHeight = texPanel.height;
		
		PANEL_BUT_WIDTH = texButtonPanel.width;
	
		// Only a width of exactly 1024 shrinks the panel buttons to 90% of the texture height,
		// truncated; a texture 80 pixels high gives 72. The width stays the texture width.
		if (Screen.width == 1024) //ipad 1 2 mini
		{
			PANEL_BUT_HEIGHT = (int) (texButtonPanel.height * 0.9f);
		}
		else
		{
			PANEL_BUT_HEIGHT = texButtonPanel.height;
		}
		
		msgBoxPanelWidth = msgBoxPanel.width;
		msgBoxPanelHeight = msgBoxPanel.height;
	}	
	
	void OnGUI()
	{		
		// While the room-cleared box is open nothing here is drawn, not even the timer.
		if (MsgBoxRoomCleared.IsOpened())
		{
			return;
		}
		
		// The timer is drawn before the enable check, so it stays visible while the settings HUD
		// is disabled.
		if (GameMode.PuzzleTimed)
		{
			GameTimer.Draw(gs);
		}
		// In any of these states the greyed-out settings icon is drawn and the method returns
		// early; the panel isn't drawn and accumTime isn't advanced, so a slide in progress pauses
		// until the HUD is enabled again.
		if (!enableState || HUDTexts.IsOpened() 
			|| InputStateManager.GetInstace().GetState() == InputState2.SELECT_CRATE)
		{
			//draw disabled settings
			if (texSettingsDisabled != null)
			{
				GUI.DrawTexture(new Rect(Screen.width - SETT_WIDTH,
				                         0, 
				                         SETT_WIDTH, 
				                         SETT_HEIGHT),
				                texSettingsDisabled);	
			}
			return;
		}
		
		// The panel is centred horizontally: a 1024-wide screen and a 600-wide panel give x = 512
		// - 300 = 212. In the CLOSED state no case matches and only the corner button is drawn.
		if (settPage == SettPage.DEFAULT)
		{			
			switch (settingsState)
			{
				case SettState.OPENED:
					drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 0, true);	
					break;
					
				case SettState.OPENING:
					//do the tween
					if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
					// y moves from -texPanelHeight, fully above the screen, to 0; a 400-high panel
					// with accumTime 0.25 gives Lerp = -300. Mathf.Lerp clamps its factor, so time
					// past 1 stays at 0. Panel controls aren't clickable while it moves.
					drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 
						(int)Mathf.Lerp(-texPanelHeight, 0, accumTime), false);
				
					if (accumTime >= 1)
					{						
						settingsState = SettState.OPENED;
					}					
					break;	
				
				case SettState.CLOSING:
					//do the tween
					if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
					// The reverse slide, from 0 up to -texPanelHeight; the state becomes CLOSED
					// only once the panel is fully off screen.
					drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 
						(int)Mathf.Lerp(0, -texPanelHeight, accumTime), false);
					
					if (accumTime >= 1)
					{
						settingsState = SettState.CLOSED;
					}					
					break;				
			}		
			
			// Drawn after the panel so the corner button sits on top and stays clickable in every
			// DEFAULT state.
			drawSettingsButton(true);
		}
		else if (settPage == SettPage.HOWTOPLAY)
		{
			
		}
		else if (settPage == SettPage.RESETCONFIRM)
		{
			// In the confirmation views the panel is drawn fixed at y = 0 with all its controls
			// inert and the corner button unclickable, then the shadow and message box are drawn
			// last so they cover both. The HOWTOPLAY view above draws nothing, so the whole
			// settings HUD stays hidden until OnCloseHowToPlay returns to DEFAULT.
			drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 0, false);	
			drawSettingsButton(false);
			
			drawMsgBoxResetConfirm();
		}
		else if (settPage == SettPage.EXITCONFIRM)
		{
			drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 0, false);	
			drawSettingsButton(false);
			drawMsgBoxExitConfirm();
		}
		else if (settPage == SettPage.EXIT_TO_LS_CONFIM)
		{
			drawPanel((Screen.width >> 1) - (texPanelWidth >> 1), 0, false);	
			drawSettingsButton(false);
			drawMsgBoxExitToLSConfirm();
		}
		
		
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		// Space switches the camera view only in the editor and in desktop or desktop web player
		// builds.
		if(Application.isEditor || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.OSXPlayer 
			|| Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				camLimits.SwitchView();
			}	
		}
		
		// Escape mirrors the corner button: it opens from CLOSED and closes from OPENED, and does
		// nothing during a slide. settPage isn't checked, so the state changes even while a
		// confirmation box is showing.
		if (enableState && Input.GetKeyDown(KeyCode.Escape))
		{
			if (settingsState == SettState.CLOSED)
			{
				// A walk in progress is cancelled only when the panel opens, not when it closes.
				InputStateManager.GetInstace().CancelWalk();
				accumTime = 0;
				settingsState = SettState.OPENING;
			}
			else if (settingsState == SettState.OPENED)
			{
				accumTime = 0;
				settingsState = SettState.CLOSING;
			}
		}		
	}
	
	/// <summary>
	/// Needs a live instance; false greys out the settings control and blocks Escape, leaving
	/// settingsState and settPage as they are.
	/// </summary>
	public static void SetEnableState(bool val)
	{
		instance.enableState = val;
	}
	
	/// <summary>
	/// With canClick false the same button is still drawn but its result is ignored, so it looks
	/// unchanged but does nothing; the confirmation views use this.
	/// </summary>
	private void drawSettingsButton(bool canClick)
	{
		if (canClick)
		{
			if (GUI.Button(new Rect(Screen.width - SETT_WIDTH,
				                              0, 
				                              SETT_WIDTH, 
				                              SETT_HEIGHT),
				                     "",
				                     settings))
			{								
				// Presses during OPENING or CLOSING match neither branch and are ignored.
				if (settingsState == SettState.CLOSED)
				{
					InputStateManager.GetInstace().CancelWalk();
					accumTime = 0;
					settingsState = SettState.OPENING;
				}
				else if (settingsState == SettState.OPENED)
				{
					accumTime = 0;
					settingsState = SettState.CLOSING;
				}		
			}
		}
		else
		{
			GUI.Button(new Rect(Screen.width - SETT_WIDTH,
				                              0, 
				                              SETT_WIDTH, 
				                              SETT_HEIGHT),
				                     "",
				                     settings);
		}
	}
	
	/// <summary>
	/// Dims the whole screen with texShadowBox, centres the message box, and puts a Yes button left
	/// of centre and a No button right of it with a 20-pixel gap. On a 1024-wide screen with
	/// 225-wide buttons, Yes starts at 512 - 10 - 225 = 277 and No at 522. The buttons have empty
	/// text and the default style; the Yes and No labels are drawn over them afterwards, slightly
	/// lower.
	/// </summary>
	void drawMsgBoxResetConfirm()
	{
		int resBtnDelta = 20;
		int halfBtnDelta = resBtnDelta >> 1;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		
		int panelX = (Screen.width >> 1) - (msgBoxPanelWidth >> 1);
		int panelY = (Screen.height >> 1) - (msgBoxPanelHeight >> 1);
		
		GUI.DrawTexture(new Rect(panelX, panelY, msgBoxPanel.width, msgBoxPanel.height), msgBoxPanel);

        // The question sits 13% of the way down the box and spans its full width.
        StringUtil.DrawLabel(new Rect(panelX, panelY + (int) (msgBoxPanel.height * 0.13f), msgBoxPanelWidth, 30), StringConsts.IGM_RESET_Q, fontStyleC, fontStyleBackC);
		
		// Buttons start at 52% of the box height, or 46% on screens where ScreenIsIPhone4 or
		// ScreenIsAndroidRD is true; a 116-high box at panelY 300 gives 300 + 60.32, truncated to
		// 360.
		float btnPosYPercent = 0.52f;	
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			btnPosYPercent = 0.46f;
		}
		
		// Yes reloads the scene that is loaded now; settPage and settingsState aren't changed
		// here.
		if (GUI.Button(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int) (panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{
			//reset level
			Application.LoadLevel(Application.loadedLevel);
		}
		
		float labelPosYPercent = 0.6f;
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			labelPosYPercent = 0.625f;
		}
		
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.YES, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
		
		if (GUI.Button(new Rect((Screen.width >> 1) + halfBtnDelta,
		                      (int)(panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{
			// No returns to DEFAULT; settingsState is still OPENED, so the next OnGUI shows the
			// open panel again.
			settPage = SettPage.DEFAULT;
		}
				
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) + halfBtnDelta,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.NO, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
	}
	
	
	/// <summary>
	/// Same layout and arithmetic as drawMsgBoxResetConfirm with a different question; Yes calls
	/// GameManager.GoToMainMenu.
	/// </summary>
	void drawMsgBoxExitConfirm()
	{
		int resBtnDelta = 20;
		int halfBtnDelta = resBtnDelta >> 1;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		
		int panelX = (Screen.width >> 1) - (msgBoxPanelWidth >> 1);
		int panelY = (Screen.height >> 1) - (msgBoxPanelHeight >> 1);
		
		GUI.DrawTexture(new Rect(panelX, panelY, msgBoxPanel.width, msgBoxPanel.height), msgBoxPanel);

        StringUtil.DrawLabel(new Rect(panelX, panelY + (int)(msgBoxPanel.height * 0.13f), msgBoxPanelWidth, 30), StringConsts.IGM_EXITMM_Q, fontStyleC, fontStyleBackC);
		
		float btnPosYPercent = 0.52f;	
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			btnPosYPercent = 0.46f;
		}
		
				
		if (GUI.Button(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int)(panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{		
			GameManager.GoToMainMenu();
		}
		
		float labelPosYPercent = 0.6f;
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			labelPosYPercent = 0.625f;
		}
		
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.YES, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
		
		
		if (GUI.Button(new Rect((Screen.width >> 1) + halfBtnDelta,
		                      (int)(panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{
			settPage = SettPage.DEFAULT;
		}
				
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) + halfBtnDelta,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.NO, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
	}
	
	
	/// <summary>
	/// Same layout and arithmetic as drawMsgBoxResetConfirm with a different question; Yes calls
	/// GameManager.GoToRoomSelection.
	/// </summary>
	void drawMsgBoxExitToLSConfirm()
	{
		int resBtnDelta = 20;
		int halfBtnDelta = resBtnDelta >> 1;
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		
		int panelX = (Screen.width >> 1) - (msgBoxPanelWidth >> 1);
		int panelY = (Screen.height >> 1) - (msgBoxPanelHeight >> 1);
		
		GUI.DrawTexture(new Rect(panelX, panelY, msgBoxPanel.width, msgBoxPanel.height), msgBoxPanel);

        StringUtil.DrawLabel(new Rect(panelX, panelY + (int)(msgBoxPanel.height * 0.13f), msgBoxPanelWidth, 30), StringConsts.IGM_EXITLS_Q, fontStyleC, fontStyleBackC);
		
		float btnPosYPercent = 0.52f;	
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			btnPosYPercent = 0.46f;
		}
		
				
		if (GUI.Button(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int)(panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{		
			GameManager.GoToRoomSelection();
		}
		
		float labelPosYPercent = 0.6f;
		if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
		{
			labelPosYPercent = 0.625f;
		}
		
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) - halfBtnDelta - BUTTON_WIDTH,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.YES, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
		
		
		if (GUI.Button(new Rect((Screen.width >> 1) + halfBtnDelta,
		                      (int)(panelY + msgBoxPanelHeight * btnPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              ""))
		{
			settPage = SettPage.DEFAULT;
		}
				
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) + halfBtnDelta,
		                       (int) (panelY + msgBoxPanelHeight * labelPosYPercent),
		                       BUTTON_WIDTH,
		                       BUTTON_HEIGHT),
		              StringConsts.NO, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
	}	
	
	/// <summary>
	/// Lays out the whole panel as fractions of the panel texture, measured from its top-left (x,
	/// y), so the same code serves both texture sets and every point of the slide. The left column
	/// holds the volume rows and the how-to-play and reset buttons, the right column starts at the
	/// screen centre, and the back-to-game button is centred below both. canClick is passed to
	/// every control.
	/// </summary>
	private void drawPanel(int x, int y, bool canClick)
	{		        		
		GUI.DrawTexture(new Rect(x, 
			y, 
			texPanel.width, 
			texPanel.height), texPanel);		
		
		// The title spans the full screen width at a fixed 6-pixel offset from the panel top, so
		// its style centres it, not x.
		StringUtil.DrawLabel(new Rect(0, y + 6, Screen.width, 32), 
			StringConsts.IGM_SETTINGS, 
			ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD()?
				textStyleRD : textStyle, 
				ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD()?
				textStyleBackRD :  textStyleBack);
		
		
		// Each layout fraction has a second value for screens where ScreenIsIPhone4 or
		// ScreenIsAndroidRD is true; the same check repeats throughout.
		float effYPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.12f : 0.14f;										
		
		
		drawSoundAndMusicLabel(x, (int) (y + texPanel.height * effYPercent)  );
		
		
		float musicYPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.19f : 0.22f;
		float soundYPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.28f : 0.32f;
		
		// The music row is drawn above the sound row; both start 5.1% of the panel width in from
		// its left edge.
		drawMusicSlider((int) (x + texPanel.width * 0.051f),
			(int) (y + texPanel.height * musicYPercent),
			canClick);
		drawSoundSlider((int) (x + texPanel.width * 0.051f),
			(int) (y + texPanel.height * soundYPercent),
			canClick);
		
		
		
		float buttonsYPos1 = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.44f : 0.5f;
		
		
		drawHowToPlay((int) (x + texPanel.width * 0.031f),
			(int) (y + texPanel.height * buttonsYPos1),
			canClick);
		
		
		
		float buttonsYPos2 = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.62f : 0.66f;
		
		drawReset((int) (x + texPanel.width * 0.031f),
			(int) (y + texPanel.height * buttonsYPos2),
			 canClick);
		
		
		// x is reused for the right column and now means the screen centre, not the panel's left
		// edge. With a 1024-wide screen and a 600-wide panel the right-hand buttons start at
		// (int)(512 + 18.6) = 530.
		x = Screen.width >> 1;		
		drawGameModeButtons(x, (int) (y + texPanel.height * effYPercent), canClick);

		
		drawBackToLevelSelection((int) (x + texPanel.width * 0.031f),
			(int) (y + texPanel.height * buttonsYPos1),
			canClick);
		
		drawBackToMM((int) (x + texPanel.width * 0.031f),
			(int) (y + texPanel.height * buttonsYPos2),
			 canClick);		
		
		
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.8f : 0.82f;	
		// Centred on the screen using the panel button width, independent of x.
		drawBackToGame((Screen.width >> 1) - (PANEL_BUT_WIDTH >> 1),
			(int) (y + texPanel.height * yPercent),
			canClick);
		
	}
	
	/// <summary>
	/// Like the other panel buttons, the clickable version is an empty default GUI.Button and the
	/// inert version is the button texture drawn as a picture; the label goes over either. Reset
	/// only switches to the confirmation view; the reload happens in drawMsgBoxResetConfirm.
	/// </summary>
	private void drawReset(int x, int y, bool canClick)
	{
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), ""))
	        {
				//reset
				settPage = SettPage.RESETCONFIRM;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(x, 
				y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), texButtonPanel);	
		}
		
			
		// Label offset as a share of button height; a 32-pixel button with 0.26 gives 8.32, so the
		// label starts 8 pixels down.
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.35f : 0.26f;	
		
       	StringUtil.DrawLabel(new Rect(x, 
			                             (int) (y + PANEL_BUT_HEIGHT * yPercent),
			                             PANEL_BUT_WIDTH,
			                             PANEL_BUT_HEIGHT),					 
				StringConsts.IGM_RESETLVL, fontStyleC, fontStyleBackC);					
	}
	
	private void drawHowToPlay(int x, int y, bool canClick)
	{	
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), ""))
	        {
				// Switches to the empty HOWTOPLAY view and enables the HowToPlayHD component on
				// this object; OnCloseHowToPlay brings the view back.
				settPage = SettPage.HOWTOPLAY;
				gameObject.GetComponent<HowToPlayHD>().enabled = true;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(x, 
				y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), texButtonPanel);	
		}
			
		
		
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.35f : 0.26f;	
		
       	StringUtil.DrawLabel(new Rect(x, 
			                             (int) (y + PANEL_BUT_HEIGHT * yPercent),
			                             PANEL_BUT_WIDTH,
			                             PANEL_BUT_HEIGHT),					 
				StringConsts.IGM_HOWTOPLAY, fontStyleC, fontStyleBackC);					
	}
	
	/// <summary>
	/// Returns from the how-to-play view; the panel reappears in whatever settingsState it had,
	/// which is OPENED when entered from the panel.
	/// </summary>
	public void OnCloseHowToPlay()
	{
		settPage = SettPage.DEFAULT;
	}
		
	private void drawBackToLevelSelection(int x, int y, bool canClick)
	{		
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), ""))
	        {
				// Only opens the room-selection confirmation; leaving happens there.
				settPage = SettPage.EXIT_TO_LS_CONFIM;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(x, 
				y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), texButtonPanel);	
		}
		
		
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.35f : 0.26f;	
		
       	StringUtil.DrawLabel(new Rect(x, 
			                             (int) (y + PANEL_BUT_HEIGHT * yPercent),
			                             PANEL_BUT_WIDTH,
			                             PANEL_BUT_HEIGHT),					 
				StringConsts.IGM_EXITTOLS, fontStyleC, fontStyleBackC);					
	}
	
	private void drawBackToMM(int x, int y, bool canClick)
	{		
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), ""))
	        {
				// Only opens the main-menu confirmation; leaving happens there.
				settPage = SettPage.EXITCONFIRM;
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(x, 
				y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), texButtonPanel);	
		}
		
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.35f : 0.26f;	
		
       	StringUtil.DrawLabel(new Rect(x, 
			                             (int) (y + PANEL_BUT_HEIGHT * yPercent),
			                             PANEL_BUT_WIDTH,
			                             PANEL_BUT_HEIGHT),					 
				StringConsts.IGM_EXITTOMM, fontStyleC, fontStyleBackC);					
	}
	
	private void drawBackToGame(int x, int y, bool canClick)
	{
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), ""))
	        {			
				// canClick is true only when OnGUI draws the panel in the OPENED state, so a press
				// here starts the closing slide; no walk is cancelled on this path.
				if (settingsState == SettState.CLOSED)
				{
					accumTime = 0;
					settingsState = SettState.OPENING;
				}
				else if (settingsState == SettState.OPENED)
				{
					accumTime = 0;
					settingsState = SettState.CLOSING;
				}			
		
			}
		}
		else
		{			
			GUI.DrawTexture(new Rect(x, 
				y, 
				PANEL_BUT_WIDTH, 
				PANEL_BUT_HEIGHT), texButtonPanel);	
		}	
		
		float yPercent = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 0.35f : 0.26f;	
		
       	StringUtil.DrawLabel(new Rect(x, 
			                             (int) (y + PANEL_BUT_HEIGHT * yPercent),
			                             PANEL_BUT_WIDTH,
			                             PANEL_BUT_HEIGHT),					 
				StringConsts.IGM_BACKTOGAME, fontStyleC, fontStyleBackC);					
	}
	
	/// <summary>
	/// Shows the active game mode as one image and the other mode as the clickable choice. The two
	/// sit 10.6% (timed) and 24.5% (relax) of the panel width right of x, and 10.4% of its height
	/// below the heading. Clicking the inactive mode flips GameMode.PuzzleTimed, plays a sound and
	/// saves prefs, so the next OnGUI swaps the images and starts or stops drawing the timer.
	/// </summary>
	private void drawGameModeButtons(int x, int y, bool canClick)
	{
		int buttonSpacingX = texButtonPanel.width;
		
		int width = texTimedModeOn.width;
		int height = texTimedModeOn.height;
		
		
		// The heading is 40 pixels high on the flagged screens and 22 otherwise, and spans half
		// the panel width.
		int lblHeight = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 40 : 22;				
		
		
		StringUtil.DrawLabel(new Rect(x, y, texPanel.width/2f, lblHeight), 
			StringConsts.GAMEMODE, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
		
		
		
		if (GameMode.PuzzleTimed) 
        {
			// The active mode's button result is ignored, so clicking it does nothing.
			GUI.Button(new Rect(x + (int)(texPanel.width*0.106f), 
				(int) (y + texPanel.height * 0.104f), 
				width, 
				height), texTimedModeOn, invisibleButton);
			
			if (canClick)
			{
				if (GUI.Button(new Rect(x + (int)(texPanel.width*0.245f), 
					(int) (y + texPanel.height * 0.104f), 
					width,
					height), texRelaxMode, invisibleButton))
				{
					SoundManager.PlaySound(18);	
					GameMode.PuzzleTimed = false;	
					GamePrefs.SavePrefs();			
				}	
			}
			else
			{
				GUI.Button(new Rect(x + (int)(texPanel.width*0.245f), 
					(int) (y + texPanel.height * 0.104f), 
					width,
					height), texRelaxMode, invisibleButton);
			}
			
		}
		else
		{			
			GUI.Button(new Rect(x + (int)(texPanel.width*0.245f), 
				(int) (y + texPanel.height * 0.104f), 
				width,
				height), texRelaxModeOn, invisibleButton);
			if (canClick)
			{
				if (GUI.Button(new Rect(x + (int)(texPanel.width*0.106f), 
					(int) (y + texPanel.height * 0.104f), 
					width,
					height), texTimedMode, invisibleButton))
				{
					SoundManager.PlaySound(18);
					GameMode.PuzzleTimed = true;
					GamePrefs.SavePrefs();					
		        }							
        	}
			else
			{
				GUI.Button(new Rect(x + (int)(texPanel.width*0.106f), 
					(int) (y + texPanel.height * 0.104f), 
					width,
					height), texTimedMode, invisibleButton);
			}		
		}			
	}
	
	private void drawSoundAndMusicLabel(int x, int y)
	{	
		// Same heading size rule as the game-mode heading, placed over the left column.
		int lblHeight = ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD() ? 40 : 22;				
		StringUtil.DrawLabel(new Rect(x, y, texPanel.width/2f, lblHeight), 
			StringConsts.OPT_MUSICANDSOUND, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
	}
	
	
	
	
	/// <summary>
	/// The image is picked by exact comparison: 1 shows high, 0.5 shows low, and any other value, 0
	/// included, shows off. Three invisible buttons over it pick off, low and high from left to
	/// right, 15%, 13% and 15% of the panel width wide (43% in all) and 12% of its height tall;
	/// each click plays a sound, writes ConfigParams.fxVolume and saves prefs.
	/// </summary>
	private void drawSoundSlider(int x, int y, bool canClick)
	{
		if (ConfigParams.fxVolume == 1f)
		{
			// All three images are drawn at texEffectHi's size.
			GUI.DrawTexture(new Rect(x, y, texEffectHi.width, texEffectHi.height), texEffectHi);			
		}
		else if (ConfigParams.fxVolume == 0.5f)
		{
			GUI.DrawTexture(new Rect(x, y, texEffectHi.width, texEffectHi.height), texEffectLow);
		}
		else
		{
			GUI.DrawTexture(new Rect(x, y, texEffectHi.width, texEffectHi.height), texEffectOff);			
		}
		
		if (canClick)
		{
			if (GUI.Button(new Rect(x, y,
				texPanel.width * 0.15f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{
				SoundManager.PlaySound(18);			
				ConfigParams.fxVolume = 0;
				GamePrefs.SavePrefs();
			}	
	
			if (GUI.Button(new Rect(x + texPanel.width * 0.15f, y,
				texPanel.width * 0.13f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{
				SoundManager.PlaySound(18);
				ConfigParams.fxVolume = 0.5f;
				GamePrefs.SavePrefs();
			}	
	
			if (GUI.Button(new Rect(x + texPanel.width * 0.28f, y,
				texPanel.width * 0.15f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{
				SoundManager.PlaySound(18);
				ConfigParams.fxVolume = 1;
				GamePrefs.SavePrefs();
			}	
		}
	}
	
	/// <summary>
	/// Same layout and rules as drawSoundSlider, applied to ConfigParams.musicVolume with the music
	/// textures.
	/// </summary>
	private void drawMusicSlider(int x, int y, bool canClick)
	{
		if (ConfigParams.musicVolume == 1f)
		{
			GUI.DrawTexture(new Rect(x, y, texMusicHi.width, texMusicHi.height), texMusicHi);
		}
		else  if (ConfigParams.musicVolume == 0.5f)
		{
			GUI.DrawTexture(new Rect(x, y, texMusicHi.width, texMusicHi.height), texMusicLow);
		}
		else
		{
			GUI.DrawTexture(new Rect(x, y, texMusicHi.width, texMusicHi.height), texMusicOff);
		}
		
		if (canClick)
		{		
			if (GUI.Button(new Rect(x, y,
				texPanel.width * 0.15f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{					
	    			SoundManager.PlaySound(18);		        
				ConfigParams.musicVolume = 0f;
				GamePrefs.SavePrefs();
			}				
			
			if (GUI.Button(new Rect(x + texPanel.width * 0.15f, y, 
				texPanel.width * 0.13f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{
				SoundManager.PlaySound(18);				
				ConfigParams.musicVolume = 0.5f;
				GamePrefs.SavePrefs();
			}	
	
			if (GUI.Button(new Rect(x + texPanel.width * 0.28f, y, 
				texPanel.width * 0.15f, 
				texPanel.height * 0.12f), "", invisibleButton)) 
			{
				SoundManager.PlaySound(18);
				ConfigParams.musicVolume = 1f;
				GamePrefs.SavePrefs();
			}	
		}
	}
	
	/// <summary>
	/// CLOSING counts as closed, so callers see the panel as gone as soon as the close slide
	/// starts; needs a live instance.
	/// </summary>
	public static bool IsSettingsOpened()
	{
		return instance.settingsState == SettState.OPENING || instance.settingsState == SettState.OPENED;
	}
	
	/// <summary>
	/// Saves prefs again on quit, in addition to the save made on each volume or mode click.
	/// </summary>
	void OnApplicationQuit()	
	{
		GamePrefs.SavePrefs();		
	}
}
