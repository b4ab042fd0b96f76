/*
 * Draws an options screen with Unity's immediate-mode GUI: a stretched backdrop, a title, a back
 * button and a centred 2x2 grid of framed panels for music and sound volume, game mode, erasing
 * saved progress and in-game dialogues. Start must run before OnGUI, because it sizes the erase
 * button, loads strings and prefs, and builds the back button and the invisible button style. A
 * three-value menu state gates all input: NORMAL lets the panels respond, SHOW_MSG overlays an
 * erase confirmation box, and LOADING covers the screen while another scene loads. Volume, mode
 * and dialogue changes are written to static settings and saved with GamePrefs.SavePrefs as soon
 * as they are clicked.
 */
using UnityEngine;

public class OptionsHD : MonoBehaviour {
	public Texture texBackDrop;
	public Texture texTopFrame;
	public Texture texFrame;
	public Texture texShadowBox;
	public GUISkin gs;
	public Texture texTimedMode;
	public Texture texRelaxMode;
	public Texture texTimedModeOn;
	public Texture texRelaxModeOn;
	public Texture texEffectHi;
	public Texture texEffectLow;
	public Texture texEffectOff;
	public Texture texMusicHi;
	public Texture texMusicLow;
	public Texture texMusicOff;
	public Texture texDialoguesOn;
	public Texture texDialoguesOff;
	public Texture texNoDialoguesOn;
	public Texture texNoDialoguesOff;
	public Texture texClearButton;
	public Texture msgBoxPanel;
	public Texture texCheckBoxOn;
	public Texture texCheckBoxOff;

	private float accumTime;
	private MainMenuOption miCredits;
	private MainMenuOption miClearData;
	private BackButton backButton;
	/// <summary>
	/// Read on every OnGUI pass to decide whether panels accept clicks and which overlay, if any,
	/// is drawn over them.
	/// </summary>
	private State _menuState;

	private GUIStyle invisibleButton;
	/// <summary>
	/// Tick state of the reset-achievements checkbox in the erase box; it is not cleared when the
	/// box closes, so the last choice shows again next time.
	/// </summary>
	private bool eraseAchievements;
	private int SPEED_WIDTH = 60;
	private int SPEED_HEIGHT = 52;

	private int DLG_BUTTON_WIDTH = 60;
	private int DLG_BUTTON_HEIGHT = 52;

	/// <summary>
	/// Base size of the erase-progress button; Start doubles it on screens wider than 480, so
	/// 163x38 becomes 326x76.
	/// </summary>
	private int BUTTON_WIDTH = 163;
	private int BUTTON_HEIGHT = 38;
	private enum State { NORMAL, LOADING, SHOW_MSG }

	/// <summary>
	/// Load the string settings.
	/// </summary>
	void Start(){
		// Start runs once per scene load, so the size is doubled only once.
		if(Screen.width > 480){
			BUTTON_WIDTH = BUTTON_WIDTH * 2;
			BUTTON_HEIGHT = BUTTON_HEIGHT * 2;
		}

		// Strings are loaded only if not already loaded, from a resource path built from the
		// language, so language "en" reads "Strings/strings-en".
		if(!Strings.IsLoaded()){
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		
		// Each static skin is set before its object is built, as these classes take their skin
		// from a shared static field rather than from the constructor.
		BackButton.gs = gs;
		backButton = new BackButton(onBackClicked);
		
		MainMenuOption.gs = gs;
		miCredits = new MainMenuOption(StringConsts.MENU_CREDITS, new Rect( 240.0f, 270.0f, 240.0f, 47.0f), onCreditsClicked);
		invisibleButton = gs.GetStyle("InvisibleButton");

		// Prefs are loaded once here; every change below saves straight away with SavePrefs.
		GamePrefs.LoadPrefs();
		_menuState = State.NORMAL;
	}

	/// <summary>
	/// GUI.
	/// </summary>
	void OnGUI(){
	    // The backdrop is stretched over the whole screen, while the top frame is drawn at its
	    // native texture size.
	    GUI.DrawTexture( new Rect(0.0f, 0.0f, Screen.width, Screen.height), texBackDrop, ScaleMode.StretchToFill);
		GUI.DrawTexture( new Rect(0.0f, 0.0f, texTopFrame.width, texTopFrame.height), texTopFrame);
		
		int labelSize = (Screen.width > 480)?50:25;
		
		StringUtil.DrawLabel(new Rect(6.0f, 2.0f, Screen.width, labelSize), StringConsts.MENU_OPTIONS, gs.GetStyle("mainMenuLabelBigHD"), gs.GetStyle("mainMenuLabelBigHDBkg"));

		// The back button responds only in NORMAL, so it cannot fire while the erase box or
		// loading cover is shown.
		if(backButton != null){
			backButton.Draw(_menuState == State.NORMAL);
		}
		
		// Passed to every panel; when false, the panels still draw but ignore clicks.
		bool canClick = _menuState == State.NORMAL;
		int margin = 12;
		int marginDown = 12;
		// The grid is two frames wide and two high with a 12 px gap, centred on screen: with a
		// 200x150 frame on an 800x480 screen, dlgWidth is 412 and dlgHeight 312, so x is 194, x2
		// is 406, y is 84 and y2 is 246.
		int dlgWidth = texFrame.width*2 + margin;
		int dlgHeight = texFrame.height*2 + marginDown;
		int x = (Screen.width >> 1) - (dlgWidth >> 1);
		int x2 = x + texFrame.width + margin;
		int y = (Screen.height >> 1) - (dlgHeight >> 1);
		int y2 = y + texFrame.height + marginDown;
		// Panel titles are drawn 4 px down, but at the top of the frame on Android and in the
		// macOS editor.
		int titleHeight = 4; 
		if(Application.platform ==  RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor){
			titleHeight = 0;
		}

		// Group 1
		GUI.BeginGroup(new Rect(x, y, texFrame.width, texFrame.height));
		drawSoundAndMusicLabel(0, titleHeight);
		
		// The Android screen checks come first, so an Android screen 960 or more wide still gets
		// 30, not 40.
		int offset = 20;
		if(ConfigParams.ScreenIsAndroidRD() || ConfigParams.ScreenIsAndroidTablet()){
			offset = 30;
		}
		else if(Screen.width >= 960){
			offset = 40;
		}
		drawMusicSlider(15, offset, canClick);
		
		// The sound row sits 40 px below the music row on small screens, 50 on Android RD or
		// tablet screens and 60 on screens at least 960 wide.
		int sndOffset = 60;
		if(ConfigParams.ScreenIsAndroidRD() || ConfigParams.ScreenIsAndroidTablet()){
			sndOffset = 80;
		}
		else if(Screen.width >= 960){
			sndOffset = 100;
		}
		
		drawSoundSlider(15, sndOffset, canClick);
		GUI.EndGroup();
		
		// Group 2
		// Game Modes
		GUI.BeginGroup(new Rect(x2, y, texFrame.width, texFrame.height));
		drawGameModeButtons(0, titleHeight, canClick);
		GUI.EndGroup();

		// Group 3
		GUI.BeginGroup(new Rect(x, y2, texFrame.width, texFrame.height));
		drawClearData(0, titleHeight, canClick);
		GUI.EndGroup();
		
		// Group 4
		GUI.BeginGroup(new Rect(x2, y2, texFrame.width, texFrame.height));
		drawDialoguesOptions(0, titleHeight, canClick);
		GUI.EndGroup();

		// Overlays are drawn after the four panels so they appear on top of them; only one state
		// holds at a time, so at most one overlay shows.
		if(_menuState == State.SHOW_MSG){
			drawMsgBoxEraseProgress();
		}
		
		if(_menuState == State.LOADING){
		    drawLoadingScreen();
		}
	}

	/// <summary>
	/// Rs the back clicked.
	/// </summary>
	private void onBackClicked(){
		// The state is set before the load so that any further OnGUI passes show the loading cover
		// and disable every button.
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}

	/// <summary>
	/// Draws the loading screen.
	/// </summary>
	private void drawLoadingScreen(){
	    // The shadow texture is drawn over the whole screen and then again as a 60 px band centred
	    // vertically, so the band behind the loading text is darker.
	    GUI.DrawTexture( new Rect(0.0f, 0.0f, Screen.width, Screen.height), texShadowBox);
	    GUI.DrawTexture( new Rect(0.0f, (Screen.height >> 1) - 30, Screen.width, 60.0f), texShadowBox);
		StringUtil.DrawLabel(new Rect(0.0f, (Screen.height >> 1) - 30, Screen.width, Screen.height), StringConsts.MENU_LOADING, gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
	}

	/// <summary>
	/// Draws the game mode buttons.
	/// </summary>
	private void drawGameModeButtons(int x, int y, bool canClick){
		// The current mode is drawn as an "on" button whose click result is ignored; only the
		// other mode's button can change the setting.
		GUI.DrawTexture( new Rect(0.0f, 0.0f, texFrame.width, texFrame.height), texFrame);
		int labelSize = (Screen.width > 480)?40:12;
		
		StringUtil.DrawLabel(new Rect(x, y, texFrame.width, labelSize), StringConsts.GAMEMODE, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
		
		int buttonsMargin = 12;
		// Centres the pair of buttons with a 12 px gap: with a 200 px frame and 80 px buttons,
		// posX is 14 and the second button spans 106 to 186, leaving 14 px on each side.
		int posX = (texFrame.width>>1) - texTimedModeOn.width - (buttonsMargin >> 1); 
		int buttonTopMargin = 18;
		
		// Unlike the slider offsets, only the Android RD screen gets its own value here; Android
		// tablets fall through to the width test.
		if(ConfigParams.ScreenIsAndroidRD()){
			buttonTopMargin = 45;
		}
		else if(Screen.width >= 960){
			buttonTopMargin = 65;
		}
			
		
		if(GameMode.PuzzleTimed){
			GUI.Button( new Rect(posX, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texTimedModeOn, invisibleButton);
			
			if(canClick){
				// Switching to relax mode saves at once, and the next OnGUI pass draws the
				// mirrored branch below.
				if(GUI.Button( new Rect(posX + texTimedModeOn.width + buttonsMargin, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texRelaxMode, invisibleButton)){
					SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
					GameMode.PuzzleTimed = false;
					GamePrefs.SavePrefs();
				}
			}
			else{
				// Drawn with the same texture but its result is not checked, so it looks the same
				// while clicks are ignored.
				GUI.Button( new Rect(posX + texTimedModeOn.width + buttonsMargin, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texRelaxMode, invisibleButton);
			}

			if(!ConfigParams.ScreenIsAndroidTablet()){
				StringUtil.DrawLabel(new Rect(x, y + buttonTopMargin + texTimedModeOn.height + 3, texFrame.width, labelSize), StringConsts.TIMED, gs.GetStyle("optionLabelWhite"), gs.GetStyle("optionLabelBk"));
			}
		}
		else{
			// Relax mode mirrors the branch above: the relax button shows as on and the timed
			// button is the clickable one.
			GUI.Button( new Rect(posX + texTimedModeOn.width + buttonsMargin, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texRelaxModeOn, invisibleButton);
			
			if(canClick){
				if(GUI.Button( new Rect(posX, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texTimedMode, invisibleButton)){
					SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
					GameMode.PuzzleTimed = true;
					GamePrefs.SavePrefs();
				}
			}
			else{
				GUI.Button( new Rect(posX, y + buttonTopMargin, texTimedModeOn.width, texTimedModeOn.height), texTimedMode, invisibleButton);
			}
			StringUtil.DrawLabel(new Rect(x, y + buttonTopMargin + texTimedModeOn.height + 3, texFrame.width, labelSize), StringConsts.RELAX, gs.GetStyle("optionLabelWhite"), gs.GetStyle("optionLabelBk"));
		}
	}

	/// <summary>
	/// Draws the sound and music label.
	/// </summary>
	private void drawSoundAndMusicLabel(int x, int y){
		// Also draws the frame of the first panel, so it must be called before the sliders, which
		// draw over it.
		GUI.DrawTexture( new Rect(0.0f, 0.0f, texFrame.width, texFrame.height), texFrame);
		int labelSize = (Screen.width > 480)?40:12;
		
		StringUtil.DrawLabel(new Rect(x, y, texFrame.width, labelSize), StringConsts.OPT_MUSICANDSOUND, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
	}

	/// <summary>
	/// Draws the sound slider.
	/// </summary>
	private void drawSoundSlider(int x, int y, bool canClick){
		// Centres the slider picture in the frame; the picture is chosen by exact comparison with
		// 1.0 and 0.5, and any other value, including 0, shows the off picture.
		int posX = (texFrame.width>>1) - (texMusicHi.width>>1); 
		// Screens wider than 480 push the slider a further 20 px down.
		int offset = (Screen.width > 480)?20:0;

		if( ConfigParams.fxVolume == 1.0f){
			GUI.DrawTexture( new Rect(posX, y + offset, texEffectHi.width, texEffectHi.height), texEffectHi);
		}
		else if( ConfigParams.fxVolume == 0.5f){
			GUI.DrawTexture( new Rect(posX, y + offset , texEffectHi.width, texEffectHi.height), texEffectLow);
		}
		else{
			GUI.DrawTexture( new Rect( posX, y + offset, texEffectHi.width, texEffectHi.height), texEffectOff);
		}
		
		if(canClick){
			// Three invisible hit zones, each 35% of the picture width, start at 0%, 35% and 70%;
			// with a 200 px picture they cover 0-70 (off), 70-140 (low, 0.5) and 140-210 (high,
			// 1.0).
			if(GUI.Button( new Rect( posX, y + offset, texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.fxVolume = 0.0f;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button( new Rect( posX + texMusicHi.width *0.35f, y + offset , texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.fxVolume = 0.5f;
				GamePrefs.SavePrefs();
			}
			if(GUI.Button( new Rect( posX + texMusicHi.width  * 0.70f, y + offset , texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.fxVolume = 1.0f;
				GamePrefs.SavePrefs();
			}
		}
	}

	/// <summary>
	/// Draws the music slider.
	/// </summary>
	private void drawMusicSlider(int x, int y, bool canClick){
		// Same layout and exact-value matching as the sound slider, applied to the music volume.
		int posX = (texFrame.width>>1) - (texMusicHi.width>>1); 
		int offset = (Screen.width > 480)?20:0;
		
		if( ConfigParams.musicVolume == 1.0f){
			GUI.DrawTexture( new Rect(posX, y + offset, texMusicHi.width, texMusicHi.height), texMusicHi);
		}
		else if( ConfigParams.musicVolume == 0.5f){
			GUI.DrawTexture( new Rect(posX, y + offset, texMusicHi.width, texMusicHi.height), texMusicLow);
		}
		else{
			GUI.DrawTexture( new Rect( posX, y + offset, texMusicHi.width, texMusicHi.height), texMusicOff);
		}
		
		if(canClick){
			// Left, middle and right zones set music to 0, 0.5 and 1.0, each saving immediately.
			if(GUI.Button( new Rect( posX, y + offset, texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound( SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.musicVolume = 0.0f;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button( new Rect( posX + texMusicHi.width *0.35f, y + offset, texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound( SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.musicVolume = 0.5f;
				GamePrefs.SavePrefs();
			}
			if(GUI.Button( new Rect( posX + texMusicHi.width *0.70f, y + offset, texMusicHi.width *0.35f, texMusicHi.height), string.Empty, invisibleButton)){
				SoundManager.PlaySound( SoundManager.SoundID.BUTTON_CLICK);
				ConfigParams.musicVolume = 1.0f;
				GamePrefs.SavePrefs();
			}
		}
	}

	/// <summary>
	/// Draws the clear data.
	/// </summary>
	private void drawClearData(int x, int y, bool canClick){
		GUI.DrawTexture( new Rect(0.0f, 0.0f, texFrame.width, texFrame.height), texFrame);
		int labelSize = (Screen.width > 480)?40:12;
		
		StringUtil.DrawLabel(new Rect(x, y, texFrame.width, labelSize), StringConsts.OPT_ERASE_TITLE, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
		
		// Centres the erase button horizontally in the frame; its top is fixed per screen class at
		// 32, 50 or 75 px.
		int posX = (texFrame.width>>1) - (BUTTON_WIDTH >> 1);
		int posY = 32;
		
		if(ConfigParams.ScreenIsAndroidRD()){
			posY = 50;
		}
		else if(Screen.width >= 960){
			posY = 75;
		}
		
		if(canClick){
			// When clickable this is a skin-styled button with no text; a click opens the
			// confirmation box, which also disables the other panels from the next pass on.
			if(GUI.Button( new Rect(posX, posY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty)){
				SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				_menuState = State.SHOW_MSG;
			}
		}
		else{
			// When not clickable, the button texture is drawn in its place, so it shows no hover
			// or press response.
			GUI.DrawTexture( new Rect(posX, posY, BUTTON_WIDTH, BUTTON_HEIGHT), texClearButton);
		}
		// Drawn after the button so the caption sits on top of it in both cases.
		StringUtil.DrawLabel(new Rect(posX, posY, BUTTON_WIDTH, BUTTON_HEIGHT), StringConsts.OPT_ERASE_PROGRESS, gs.GetStyle("optionLabelWhite"), gs.GetStyle("optionLabelBk"));
	}

	/// <summary>
	/// Draws the MsgBox erase progress.
	/// </summary>
	private void drawMsgBoxEraseProgress(){
		int width = msgBoxPanel.width;
		int height = msgBoxPanel.height;
		
		// Yes and No buttons are 192x57 on screens wider than 480 and 128x38 otherwise.
		int buttonWidth = (Screen.width > 480)?192:128;
		int buttonHeigth = (Screen.width > 480)?57:38;
		// The gap between Yes and No is 5% of the screen width, split evenly about the centre: on
		// a 960 px screen, Yes spans 264 to 456 and No spans 504 to 696.
		float margin = Screen.width * 0.05f;
		float halfMargin = margin/2.0f;
		
		// Full-screen shadow dims the options behind the box.
		GUI.DrawTexture( new Rect(0.0f, 0.0f, Screen.width, Screen.height), texShadowBox);
		int x = (Screen.width >> 1) - (width >> 1);
		int y = (Screen.height >> 1) - (height >> 1);
		GUI.DrawTexture( new Rect(x, y, msgBoxPanel.width, msgBoxPanel.height), msgBoxPanel, ScaleMode.StretchToFill);
		StringUtil.DrawLabel(new Rect(x, y + 20, width, 30), StringConsts.OPT_ERASE_DESC, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
		
		int subMargin = (Screen.width > 480)?70:50;
		StringUtil.DrawLabel(new Rect(x, y + subMargin, width, 30), StringConsts.OPT_ERASE_DESC_SUB, gs.GetStyle("mainMenuLabelSub"), gs.GetStyle("mainMenuLabelSubBkg"));
		
		// The checkbox row shows when no social network service is available or when the device is
		// online.
		if(!SolnoLio.IsSocialNetworkServiceAvailable() || SolnoLio.IsOnline()){
			int leftMargin = (Screen.width > 480)?150:80;
			int topMargin = (Screen.width > 480)?100:70;
			GUI.DrawTexture( new Rect( x + leftMargin, y + topMargin + 6, texCheckBoxOn.width, texCheckBoxOn.height), (eraseAchievements)?texCheckBoxOn:texCheckBoxOff);
			float lblOffset = (Screen.width > 480)?50:30;
			StringUtil.DrawLabel( new Rect(x + leftMargin + lblOffset, y + topMargin, width, lblOffset), StringConsts.RESET_ACHIEVEMENTS, (eraseAchievements)?gs.GetStyle("lblEraseAchievements"):gs.GetStyle("lblEraseAchievementsDis"), gs.GetStyle("lblEraseAchievementsBkg"));
			
			// An invisible button across the whole panel width at the checkbox row toggles the
			// tick; it ignores canClick because this box is only drawn in SHOW_MSG.
			if(GUI.Button( new Rect( x, y + topMargin, width, lblOffset), string.Empty, gs.GetStyle("InvisibleButton")))	{
				SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
				eraseAchievements = !eraseAchievements;
			}
		}

		int wMargin = (Screen.width > 480)?160:110;
		// Yes erases progress first, then resets achievements only if the box is ticked, and
		// closes the box.
		if(GUI.Button(new Rect( (Screen.width >> 1) - halfMargin - buttonWidth, y + wMargin, buttonWidth, buttonHeigth), string.Empty)){
			SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
			GameState.EraseProgress();
			if(eraseAchievements){
				SolnoLio.ResetAchievements();
			}
			_menuState = State.NORMAL;
		}
		
		// No closes the box without erasing anything.
		if(GUI.Button(new Rect( (Screen.width >> 1) + halfMargin, y + wMargin, buttonWidth, buttonHeigth), string.Empty)){
			SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
			_menuState = State.NORMAL;
		}

		// Captions are drawn after the buttons and 10 px lower so the text sits over them.
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) - halfMargin - buttonWidth, y + wMargin + 10, buttonWidth, buttonHeigth), StringConsts.YES, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
		StringUtil.DrawLabel(new Rect((Screen.width >> 1) + halfMargin, y + wMargin + 10, buttonWidth, buttonHeigth), StringConsts.NO, gs.GetStyle("mainMenuLabel"), gs.GetStyle("mainMenuLabelBkg"));
	}

	/// <summary>
	/// Draws the dialogues panel with the same on/off button pattern as the game mode panel; while
	/// canClick is false, only the frame and title are drawn.
	/// </summary>
	private void drawDialoguesOptions(int x, int y, bool canClick){
		GUI.DrawTexture( new Rect(0.0f, 0.0f, texFrame.width, texFrame.height), texFrame);
		int labelSize = (Screen.width > 480)?40:12;

		StringUtil.DrawLabel(new Rect(x, y, texFrame.width, labelSize), StringConsts.IGM_DIALOGUES, gs.GetStyle("optionLabel"), gs.GetStyle("optionLabelBk"));
		
		int buttonsMargin = 12;
		// Centres the two buttons with a 12 px gap, as in the game mode panel.
		int posX = (texFrame.width>>1) - texDialoguesOn.width - (buttonsMargin >> 1); 
		// Button top is 28 px, 50 on an Android RD screen, or 65 on screens at least 960 wide.
		int buttonTopMargin = 28;
		
		if(ConfigParams.ScreenIsAndroidRD()){
			buttonTopMargin = 50;
		}
		else if(Screen.width >= 960){
			buttonTopMargin = 65;
		}

		if(ConfigParams.gameDialogues){
			if(canClick){
				// The active choice is drawn as an "on" button whose result is ignored; only the
				// other choice changes the setting.
				GUI.Button( new Rect(posX, y + buttonTopMargin, texDialoguesOn.width, texDialoguesOn.height), texDialoguesOn, invisibleButton);
				
				if(GUI.Button( new Rect(posX + texDialoguesOn.width + buttonsMargin, y + buttonTopMargin, texDialoguesOn.width, texDialoguesOn.height), texNoDialoguesOff, invisibleButton)){
					SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
					ConfigParams.gameDialogues = false;
					GamePrefs.SavePrefs();
				}
			}
		}
		else{

			if(canClick){
				GUI.Button( new Rect(posX + texDialoguesOn.width + buttonsMargin, y + buttonTopMargin, texDialoguesOn.width, texDialoguesOn.height), texNoDialoguesOn, invisibleButton);
				
				if(GUI.Button( new Rect(posX, y + buttonTopMargin, texDialoguesOn.width, texDialoguesOn.height), texDialoguesOff, invisibleButton)){
					SoundManager.PlaySound(SoundManager.SoundID.BUTTON_CLICK);
					ConfigParams.gameDialogues = true;
					GamePrefs.SavePrefs();
				}
			}
		}
	}

	/// <summary>
	/// Mis the credits clicked.
	/// </summary>
	private void onCreditsClicked(){
		// Music is stopped and the state set to LOADING before the credits scene loads, so the
		// loading cover shows and all input stays off.
		SoundManager.StopMusic();
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneCredits); 
	}

	/// <summary>
	/// Mis the clear data clicked.
	/// </summary>
	private void onClearDataClicked(){
		// Opens the erase confirmation box, the same effect as clicking the erase button.
		_menuState = State.SHOW_MSG;
	}
}
