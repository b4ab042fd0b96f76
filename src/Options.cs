/*
 * Draws and handles the options screen with Unity's immediate-mode GUI. On each OnGUI pass it
 * repaints the backdrop, then a left column with the music and effects volume and game speed, a
 * right column with erase progress and the dialogue toggle, and the back and credits buttons. A
 * three-value state gates input: NORMAL accepts clicks, SHOW_MSG lays a confirmation box over
 * everything, and LOADING shows a loading overlay once a scene load is requested. Each setting
 * change writes a ConfigParams static, plays a click sound and calls GamePrefs.SavePrefs at once.
 * Start must run before OnGUI to load strings, build the buttons and load the saved prefs.
 */
using UnityEngine;

public class Options : MonoBehaviour {

	/// <summary>
	/// The menu mode, read on every GUI pass; only NORMAL lets the screen's own controls react to
	/// clicks.
	/// </summary>
	enum State {NORMAL, LOADING, SHOW_MSG};

	//#################################################

	private const int SPEED_WIDTH = 60;
	/// <summary>
	/// Pixel size of the two game speed toggle buttons.
	/// </summary>
	private const int SPEED_HEIGHT = 52;
	/// <summary>
	/// Pixel size of the dialogue and music source toggle buttons.
	/// </summary>
	private const int DLG_BUTTON_WIDTH = 60;
	private const int DLG_BUTTON_HEIGHT = 52;
	/// <summary>
	/// Size of the erase progress button and of the caption labels drawn over it.
	/// </summary>
	private const int BUTTON_WIDTH = 163;
	private const int BUTTON_HEIGHT = 38;

	//#################################################

	public Texture texBackDrop;
	public Texture texShadowBox;
	public GUISkin gs;
	public Texture texShadowRect;
	public Texture texSpeedNormal;
	public Texture texSpeedFast;
	public Texture texSpeedNormalOn;
	public Texture texSpeedFastOn;
	/// <summary>
	/// Effects volume images, chosen by drawSoundSlider for the values 1, 0.5 and anything else.
	/// </summary>
	public Texture texEffectHi, texEffectLow, texEffectOff;
	public Texture texMusicHi, texMusicLow, texMusicOff;
	public Texture texDialoguesOn, texDialoguesOff;
	public Texture texNoDialoguesOn, texNoDialoguesOff;
	public Texture texSrciPodOn, texSrciPodOff;
	public Texture texSrcGameOn, texSrcGameOff;
	public Texture msgBoxPanel;

	//#################################################
	
	private float accumTime;
	/// <summary>
	/// Credits entry, built in Start with a fixed rect and drawn every pass.
	/// </summary>
	private MainMenuOption miCredits, miClearData;
	private BackButton backButton;
	/// <summary>
	/// Changed by the click handlers and read by OnGUI to choose overlays and to set canClick.
	/// </summary>
	private State _menuState;
	/// <summary>
	/// Skin style fetched once in Start and passed to icon buttons so only their texture shows.
	/// </summary>
	private GUIStyle invisibleButton;

	//#################################################

	void Start () {

		// Loads the localized strings only when none are loaded, picking the file by
		// ConfigParams.language, so reentering this scene reuses the loaded table.
		if(!Strings.IsLoaded())	Strings.LoadFromResources("Strings/strings-" + ConfigParams.language);

		// The shared static skin is assigned before the button instances are created and drawn.
		BackButton.gs = gs;  
		backButton = new BackButton(onBackClicked);
		
		MainMenuOption.gs = gs;  
		miCredits = new MainMenuOption(StringConsts.MENU_CREDITS, new Rect(240,270,240,47), onCreditsClicked);

		invisibleButton = gs.GetStyle("InvisibleButton");

		// Pulls saved preferences into ConfigParams before the first OnGUI pass reads them.
		GamePrefs.LoadPrefs();

		_menuState = State.NORMAL;
	}

	//#################################################
	
	void OnGUI () {
		
		// Calls paint back to front, so later draws cover earlier ones and the modal overlays at
		// the end sit on top of the menu.
		GUI.DrawTexture(new Rect(0,0,512,512), texBackDrop);
		
		GUI.DrawTexture(new Rect(0,0,texShadowRect.width,texShadowRect.height), texShadowRect);

		// The title is drawn twice, first in the background style and then 2 pixels right and down
		// in red, giving a shadowed caption.
		GUI.Label(new Rect(4,0, Screen.width,40), Strings.Get(StringConsts.MENU_OPTIONS), this.gs.GetStyle("mainMenuLabelBigRedBkg"));
		GUI.Label(new Rect(6,2, Screen.width,40), Strings.Get(StringConsts.MENU_OPTIONS), this.gs.GetStyle("mainMenuLabelBigRed"));
		
		backButton.Draw(_menuState == State.NORMAL);
		
		// Left column origin; with y = 19 the music slider lands at (35, 77) and the effects
		// slider at (35, 107).
		int x=20, y=19;
		
		// While an overlay is up, the same controls are still drawn but their clicks are ignored.
		bool canClick = (_menuState == State.NORMAL);
		
		drawSoundAndMusicLabel(x, y + 33);
		
		drawMusicSlider(x + 15, y + 58, canClick);
		drawSoundSlider(x + 15, y + 88, canClick);

		drawGameSpeedButtons( x, y + 132, canClick);

		// The right column starts at half the screen width; on a screen 480 pixels wide, for
		// example, it starts at 240.
		x = (Screen.width >> 1);

		drawClearData (x, y + 33, canClick);

		drawDialoguesOptions( x, y + 132, canClick);

		miCredits.Draw(canClick);

		//#################################################
		//- ventanas modales

		if(_menuState == State.SHOW_MSG) drawMsgBoxEraseProgress();
		
		if(_menuState == State.LOADING) drawLoadingScreen();
	}
	//#################################################

	void onBackClicked() {
		// The state is set before the load is requested so any remaining GUI passes show the
		// loading overlay and accept no clicks.
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	
	//#################################################

	void drawLoadingScreen() {
		
		// A full-screen shade plus a 60-pixel band centered vertically behind the text.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		GUI.DrawTexture(new Rect(0, (Screen.height>>1) - 30, Screen.width, 60), texShadowBox);
		
		GUI.Label(new Rect(1, (Screen.height>>1)-11, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelBkg"));
		GUI.Label(new Rect(0, (Screen.height>>1)-10, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelRed"));
	}

	//#################################################
	//#################################################
	//#################################################

	void drawGameSpeedButtons(int x, int y, bool canClick) {

		GUI.Label(new Rect(x + 1, y + 1, 223, 22), Strings.Get(StringConsts.OPT_GAMESPEED), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x, y, 223, 22), Strings.Get(StringConsts.OPT_GAMESPEED), this.gs.GetStyle("optionLabel") );

		// Only the unselected speed is interactive: the selected one is drawn with its On texture
		// and its return value ignored, so clicking the current speed changes nothing.
		if(ConfigParams.gameSpeedNormal) {
			GUI.Button(new Rect(x + 50, y + 30, SPEED_WIDTH, SPEED_HEIGHT), this.texSpeedNormalOn, invisibleButton);
			
			if(canClick && GUI.Button(new Rect(x + 115, y + 30, SPEED_WIDTH, SPEED_HEIGHT), this.texSpeedFast, invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.gameSpeedNormal = false;
				GamePrefs.SavePrefs();
			}
		}else{
			GUI.Button(new Rect(x + 115, y + 30, SPEED_WIDTH, SPEED_HEIGHT), this.texSpeedFastOn, invisibleButton);
			if(canClick && GUI.Button(new Rect(x + 50, y + 30, SPEED_WIDTH, SPEED_HEIGHT), this.texSpeedNormal, invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.gameSpeedNormal = true;
				GamePrefs.SavePrefs();
			}
		}
	}

	//#################################################

	void drawSoundAndMusicLabel(int x, int y) {
		GUI.Label(new Rect(x + 1, y + 1, 223, 22), Strings.Get(StringConsts.OPT_MUSICANDSOUND), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x, y, 223, 22), Strings.Get(StringConsts.OPT_MUSICANDSOUND), this.gs.GetStyle("optionLabel") );
	}

	//#################################################
	
	void drawSoundSlider(int x, int y, bool canClick) {

		// The volume is only ever set to 0, 0.5 or 1 by the buttons below, so exact float
		// comparisons select the image; any other value shows the off image. All three images take
		// their size from texEffectHi.
		if(ConfigParams.fxVolume == 1) {
			GUI.DrawTexture(new Rect(x,y, texEffectHi.width, texEffectHi.height), this.texEffectHi);
		}else if(ConfigParams.fxVolume == 0.5f) {
			GUI.DrawTexture(new Rect(x,y, texEffectHi.width, texEffectHi.height), this.texEffectLow);
		}else{
			GUI.DrawTexture(new Rect(x,y, texEffectHi.width, texEffectHi.height), this.texEffectOff);
		}

		// Three invisible hit areas over the image: x to x+55 sets 0, x+60 to x+115 sets 0.5, and
		// x+120 to x+180 sets 1, leaving 5-pixel gaps between them.
		if(canClick) {

			if(GUI.Button (new Rect(x, y, 55, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.fxVolume = 0f;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button (new Rect(x + 60, y, 55, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.fxVolume = 0.5f;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button (new Rect(x + 120, y, 60, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.fxVolume = 1;
				GamePrefs.SavePrefs();
			}
		}
	}

	//#################################################
	
	void drawMusicSlider(int x, int y, bool canClick) {

		// Same three-value scheme as the effects slider, applied to musicVolume and sized by
		// texMusicHi.
		if(ConfigParams.musicVolume == 1) {
			GUI.DrawTexture(new Rect(x,y, texMusicHi.width, texMusicHi.height), this.texMusicHi);
		}else if(ConfigParams.musicVolume == 0.5f) {
			GUI.DrawTexture(new Rect(x,y, texMusicHi.width, texMusicHi.height), this.texMusicLow);
		}else{
			GUI.DrawTexture(new Rect(x,y, texMusicHi.width, texMusicHi.height), this.texMusicOff);
		}

		if(canClick) {
			
			if(GUI.Button (new Rect(x, y, 55, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.musicVolume = 0;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button (new Rect(x + 60, y, 55, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.musicVolume = 0.5f;
				GamePrefs.SavePrefs();
			}
			
			if(GUI.Button (new Rect(x + 120, y, 60, 34), "", invisibleButton)) {
				SoundManager.PlaySound(SoundManager.CLICK);
				ConfigParams.musicVolume = 1;
				GamePrefs.SavePrefs();
			}
		}
	}

	//#################################################
		
	void drawMusicSource(int x, int y, bool canClick) {
		
		GUI.Label(new Rect(x + 1, y, 223, 22), Strings.Get(StringConsts.IGM_MUSICSRC), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x, y, 223, 22), Strings.Get(StringConsts.IGM_MUSICSRC), this.gs.GetStyle("optionLabel") );
		
		// Switching to the external source saves and then calls AddMusic.ShowMusicSelector;
		// switching back saves and then calls AddMusic.PlayOrPause.
		if(ConfigParams.useGameMusic) {
			if(canClick) {
			
				GUI.Button (new Rect(x + 50, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texSrcGameOn, invisibleButton);
				
				if(GUI.Button (new Rect(x + 115, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texSrciPodOff, invisibleButton)) {
					SoundManager.PlaySound(SoundManager.CLICK);
					ConfigParams.useGameMusic = false;
					GamePrefs.SavePrefs();
					AddMusic.ShowMusicSelector();
				}
			}
		}else{
			if(canClick) {
				
				GUI.Button (new Rect(x + 115, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texSrciPodOn, invisibleButton);
				
				if(GUI.Button (new Rect(x + 50, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texSrcGameOff, invisibleButton)) {
					SoundManager.PlaySound(SoundManager.CLICK);
					ConfigParams.useGameMusic = true;
					GamePrefs.SavePrefs();
					AddMusic.PlayOrPause();
				}
			}
		}
	}

	//#################################################

	void drawClearData(int x, int y, bool canClick){

		GUI.Label(new Rect(x + 1, y + 1, 223, 22), Strings.Get(StringConsts.OPT_ERASE_TITLE), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x, y, 223, 22), Strings.Get(StringConsts.OPT_ERASE_TITLE), this.gs.GetStyle("optionLabel") );

		// Only opens the confirmation box; nothing is erased until Yes is pressed there.
		if(canClick) {
			if(GUI.Button (new Rect(x + 30, y + 35, BUTTON_WIDTH, BUTTON_HEIGHT), "")) {
				SoundManager.PlaySound(SoundManager.CLICK);
				_menuState = State.SHOW_MSG;
			}
		}else{
			GUI.Button (new Rect(x + 30, y + 35, BUTTON_WIDTH, BUTTON_HEIGHT), "");
		}

		// The button has empty text, so its caption is drawn as two labels on top, offset by 1
		// pixel for a shadow.
		GUI.Label(new Rect(x + 31, y + 36, BUTTON_WIDTH, BUTTON_HEIGHT), Strings.Get(StringConsts.OPT_ERASE_PROGRESS), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x + 30, y + 35, BUTTON_WIDTH, BUTTON_HEIGHT), Strings.Get(StringConsts.OPT_ERASE_PROGRESS), this.gs.GetStyle("optionLabelWhite") );
	}

	//#################################################

	void drawMsgBoxEraseProgress() {

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);

		// Centers the panel from fixed offsets; a 480x320 screen gives x = 71 and y = 83.
		int x = (Screen.width>>1) - 169;
		int y = (Screen.height>>1) - 77;

		GUI.DrawTexture(new Rect(x,y,msgBoxPanel.width, msgBoxPanel.height), this.msgBoxPanel);
		
		GUI.Label(new Rect(x+1,y+21, 318, 30), Strings.Get(StringConsts.OPT_ERASE_DESC), gs.GetStyle("mainMenuLabelBkg"));
		GUI.Label(new Rect(x,y+20, 318, 30), Strings.Get(StringConsts.OPT_ERASE_DESC), gs.GetStyle("mainMenuLabel"));

		GUI.Label(new Rect(x+1,y+61, 338, 30), Strings.Get(StringConsts.OPT_ERASE_DESC_SUB), gs.GetStyle("mainMenuLabelSubBkg"));
		GUI.Label(new Rect(x,y+60, 338, 30), Strings.Get(StringConsts.OPT_ERASE_DESC_SUB), gs.GetStyle("mainMenuLabelSub"));
		
		// This box has no canClick gate because it is drawn only in SHOW_MSG, where it is the only
		// live input. Yes calls GameState.EraseProgress and returns to NORMAL.
		if(GUI.Button (new Rect(x+32,y+100, 128, 38), "")) {
			SoundManager.PlaySound(SoundManager.CLICK);
			GameState.EraseProgress();
			_menuState = State.NORMAL;
		}

		// No sits 20 pixels right of the 128-wide Yes button, at x+180, and only returns to
		// NORMAL.
		if(GUI.Button (new Rect(x+32+128+20,y+100, 128, 38), "")) {
			SoundManager.PlaySound(SoundManager.CLICK);
			_menuState = State.NORMAL;
		}

		GUI.Label(new Rect(x+33,y+111, 128, 38), Strings.Get(StringConsts.YES), gs.GetStyle("mainMenuLabelBkg"));
		GUI.Label(new Rect(x+32,y+110, 128, 38), Strings.Get(StringConsts.YES), gs.GetStyle("mainMenuLabel"));

		GUI.Label(new Rect(x+32+128+21,y+111, 128, 38), Strings.Get(StringConsts.NO), gs.GetStyle("mainMenuLabelBkg"));
		GUI.Label(new Rect(x+32+128+20,y+110, 128, 38), Strings.Get(StringConsts.NO), gs.GetStyle("mainMenuLabel"));
	}

		
	//#################################################
	//#################################################
	
	void drawDialoguesOptions(int x, int y, bool canClick) {
		
		GUI.Label(new Rect(x + 1, y + 1, 223, 22), Strings.Get(StringConsts.IGM_DIALOGUES), this.gs.GetStyle("optionLabelBk") );
		GUI.Label(new Rect(x, y, 223, 22), Strings.Get(StringConsts.IGM_DIALOGUES), this.gs.GetStyle("optionLabel") );
		
		// Same exclusive toggle pattern as game speed, applied to gameDialogues.
		if(ConfigParams.gameDialogues) {
			if(canClick) {
			
				GUI.Button (new Rect(x + 50, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texDialoguesOn, invisibleButton);
				
				if(GUI.Button (new Rect(x + 115, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texNoDialoguesOff, invisibleButton)) {
					SoundManager.PlaySound(SoundManager.CLICK);
					ConfigParams.gameDialogues = false;
					GamePrefs.SavePrefs();
				}
			}
		}else{
			if(canClick) {
				
				GUI.Button (new Rect(x + 115, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texNoDialoguesOn, invisibleButton);
				
				if(GUI.Button (new Rect(x + 50, y + 30, DLG_BUTTON_WIDTH, DLG_BUTTON_HEIGHT), this.texDialoguesOff, invisibleButton)) {
					SoundManager.PlaySound(SoundManager.CLICK);
					ConfigParams.gameDialogues = true;
					GamePrefs.SavePrefs();
				}
			}
		}
	}
	//#################################################
	
	void onCreditsClicked() {
		// Music is stopped before switching to credits, and the state becomes LOADING as with the
		// back button.
		SoundManager.StopMusic();
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneCredits);
	}
	//#################################################
	
	void onClearDataClicked() {
		// Has the same effect as pressing the erase button in drawClearData.
		_menuState = State.SHOW_MSG;
	}
}
