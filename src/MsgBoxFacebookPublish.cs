/*
 * Two-button publish prompt drawn with immediate-mode GUI when FacebookAPI.DrawMsgBox calls Draw.
 * Show supplies the message text and the publish and cancel callbacks, and turns drawing on. Skip
 * hides the box itself before calling its callback. Publish leaves the box open, so its callback
 * must call Hide.
 */
using UnityEngine;

public class MsgBoxFacebookPublish : MonoBehaviour {

	private const int WIN_WIDTH = 338;
	private const int WIN_HEIGHT = 205;
	private const int BUTTON_WIDTH = 140;
	private const int BUTTON_HEIGHT = 38;
	private const int SOUND_BUTTON_CLICK = 18;

	public Texture backdrop;
	public Texture icon;
	public Texture texPublishButton;
	public GUISkin gs;
	
	string msgt;
	bool isEnabled = false;

	private event OnCloseMsgBox _onPublish;
	private event OnCloseMsgBox _onCancel;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	public void Draw(){
				
		if (isEnabled) {
			
			float winX = (Screen.width >> 1) - (WIN_WIDTH >> 1);

			GUI.DrawTexture (new Rect (winX, 80.0f, backdrop.width, backdrop.height), backdrop);

			GUI.DrawTexture (new Rect (winX + 20.0f, 120.0f, icon.width, icon.height), icon);
			
			float btn1X = winX + 20.0f;
			// The second button starts 26 pixels after the first ends. The first spans winX+20 to
			// winX+160 and the second winX+186 to winX+326, inside the 338-pixel window.
			float btn2X = winX + 46.0f + BUTTON_WIDTH;
			float btnY = 150;
			
			GUI.Label (new Rect (winX, 80.0f, WIN_WIDTH, 30.0f), Strings.Get(StringConsts.PUBLISH_MSG_TITLE), gs.GetStyle("FacebookTitle"));
			
			// The publish artwork is drawn first, so the empty-labelled button and its text labels
			// layer on top of it.
			GUI.DrawTexture (new Rect (btn1X, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT), texPublishButton);
			
			// The message is drawn twice, black first and then one pixel offset in the normal
			// style, as a shadow.
			GUI.Label (new Rect (winX + 20.0f + icon.width + 10.0f,
				120.0f,
				218.0f, 56.0f), 
					msgt, gs.GetStyle("FacebookMsgBlack"));
			
			GUI.Label (new Rect (winX + 20.0f + icon.width + 11.0f,
				121.0f,
				218.0f, 56.0f), 
					msgt, gs.GetStyle("FacebookMsg"));

	        GUIStyle gsBCk = gs.GetStyle("optionLabelBk");
			GUIContent textBck = new GUIContent(Strings.Get(StringConsts.PUBLISH_PUBLISH));
			// Background text
			Rect lbl1 = new Rect(btn1X + 1, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
			// True only in the GUI pass where the click completes, so _onPublish runs from inside
			// Draw during that pass.
			if (GUI.Button(new Rect(btn1X, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty))
			{				
				SoundManager.PlaySound(SOUND_BUTTON_CLICK);
				if(_onPublish != null)
					_onPublish();
            }
			
			gsBCk = gs.GetStyle("optionLabelBk");
			GUI.Label(lbl1, textBck, gsBCk);				

			// Text white
			GUIStyle gsTxt = gs.GetStyle("optionLabelWhite");
			Rect lblForeground = new Rect(btn1X, btnY + 45.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
			GUIContent textFck = new GUIContent(Strings.Get(StringConsts.PUBLISH_PUBLISH));
			GUI.Label(lblForeground, textFck, gsTxt);

			// Second button
			
	        gsBCk = gs.GetStyle("optionLabelBk");
			textBck = new GUIContent(Strings.Get(StringConsts.PUBLISH_SKIP));

			// Background text
			Rect lbl2 = new Rect(btn2X + 1, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
			if (GUI.Button(new Rect(btn2X, btnY + 46.0f, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty))
			{
				// Hidden before the callback, so the callback already sees IsEnabled() as false.
				isEnabled = false;
				SoundManager.PlaySound(SOUND_BUTTON_CLICK);
				if(_onCancel != null)
					_onCancel();
            }
			
			gsBCk = gs.GetStyle("optionLabelBk");

			GUI.Label(lbl2, textBck, gsBCk);				

			// Text white
			gsTxt = gs.GetStyle("optionLabelWhite");
			lblForeground = new Rect(btn2X, btnY + 45.0f, BUTTON_WIDTH, BUTTON_HEIGHT);
			textFck = new GUIContent(Strings.Get(StringConsts.PUBLISH_SKIP));
			GUI.Label(lblForeground, textFck, gsTxt);

		}
		
	}
	
	public void Show(string msg, OnCloseMsgBox onPublish, OnCloseMsgBox onCancel) {
		
		this._onPublish = onPublish;
		this._onCancel = onCancel;
		this.msgt = msg;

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
