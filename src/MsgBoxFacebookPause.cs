/*
 * Single-button notice drawn with immediate-mode GUI when FacebookAPI.DrawMsgBox calls Draw; it
 * has no OnGUI of its own. Show stores the OK callback and turns drawing on. Pressing the button
 * hides the box, plays click sound 18 and then calls the callback.
 */
using UnityEngine;

public class MsgBoxFacebookPause : MonoBehaviour {
	
	private const int WIN_WIDTH = 338;
	private const int WIN_HEIGHT = 205;
	private const int BUTTON_WIDTH = 140;
	private const int BUTTON_HEIGHT = 38;
	private const int SOUND_BUTTON_CLICK = 18;
	
	public Texture backdrop;
	public Texture icon;
	public GUISkin gs;
	
	bool isEnabled = false;
	
	private event OnCloseMsgBox _onOk;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public void Draw(){
				
		if (isEnabled) {
			
			// Halving by shifts centres the 338-pixel window: a 1024-wide screen gives 512 - 169 =
			// 343.
			float winX = (Screen.width >> 1) - (WIN_WIDTH >> 1);

			GUI.DrawTexture (new Rect (winX, 80.0f, backdrop.width, backdrop.height), backdrop);

			GUI.DrawTexture (new Rect (winX + 20.0f, 120.0f, icon.width, icon.height), icon);
			
			
			GUI.Label (new Rect (winX, 80.0f, WIN_WIDTH, 30.0f), Strings.Get(StringConsts.PUBLISH_PAUSE_TITLE), gs.GetStyle("FacebookTitle"));
			
			// The body is drawn twice, first in the black style and then one pixel right and down
			// in the normal style, giving a drop shadow.
			GUI.Label (new Rect (winX + 20.0f + icon.width + 10.0f,
				120.0f,
				218.0f, 56.0f), 
					Strings.Get(StringConsts.PUBLISH_PAUSE_BODY), gs.GetStyle("FacebookMsgBlack"));
			
			GUI.Label (new Rect (winX + 20.0f + icon.width + 11.0f,
				121.0f,
				218.0f, 56.0f), 
					Strings.Get(StringConsts.PUBLISH_PAUSE_BODY), gs.GetStyle("FacebookMsg"));
			
			int btnX = (Screen.width >> 1) - (BUTTON_WIDTH >> 1);
			int btnY = 150;

		    GUIStyle gsBCk = gs.GetStyle("optionLabelBk");
			GUIContent textBck = new GUIContent(Strings.Get(StringConsts.MENU_OK));
			// Background text
			Rect lbl = new Rect(btnX + 1, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
		    // The button has an empty label. Its text is layered on afterwards: a background label
		    // one pixel to the right and a foreground label one pixel higher.
		    if (GUI.Button(new Rect(btnX, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty))
			{
				isEnabled = false;
				SoundManager.PlaySound(SOUND_BUTTON_CLICK);
				if(_onOk != null)
					_onOk();
            }
			GUI.Label(lbl, textBck, gsBCk);				

			// Text white
			GUIStyle gsTxt = gs.GetStyle("optionLabelWhite");
			Rect lblForeground = new Rect(btnX, btnY + 45.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
			GUIContent textFck = new GUIContent(Strings.Get(StringConsts.MENU_OK));
			GUI.Label(lblForeground, textFck, gsTxt);
		}
		
	}
	
	public void Show(OnCloseMsgBox onOk) {
	
		this._onOk = onOk;

		enabled = true;
		isEnabled = true;

	}
	
	public void Hide() {
		isEnabled = false;
	}
	
	public bool IsEnabled() {
		return this.isEnabled;
	}
	
}
