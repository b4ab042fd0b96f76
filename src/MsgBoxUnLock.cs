/*
 * Draws a modal unlock message over a darkened screen, with an icon, text and one OK button, and
 * reports closing through a callback. Show fills in the text and enables the component. The OK
 * button or Hide starts a two-frame countdown, and Update turns it into closing: IsOpened goes
 * false, the component disables itself so OnGUI stops drawing, and the stored callback runs. The
 * box keeps drawing while the countdown runs.
 */
using UnityEngine;

public class MsgBoxUnLock : MonoBehaviour {
    
    public Texture texShadowBox;
    
	public Texture texPanel;
    
    public Texture texUnlockIcon;
    
    public GUISkin gs;
	
	public bool IsOpened = false;
	
	private string title = string.Empty;
	private const int PANEL_REAL_WIDTH = 340;
	private const int PANEL_REAL_HEIGHT = 200;
	
	private const int OBJ_X = 20;
	private const int OBJ_Y = 56;
	
	private const int BUTTON_WIDTH = 320;
	private const int BUTTON_HEIGHT = 60;
	
	private OnMsgBoxUnLockEvent _onClose = null;
	
	private string msg;
	
	/// <summary>
	/// Frames left before closing, 0 when no close is pending; 2 means the close runs on the second
	/// Update after the click or Hide.
	/// </summary>
	private int disableOnNextUpdate;
	
	void Start() {
	}
	
	void OnGUI() {
        
        // The default title is fetched lazily on first draw; a title passed to Show replaces it
        // and stays for later shows.
        if ( title == string.Empty) {
            title = Strings.Get(StringConsts.UNLOCK_TITLE);   
        }
        
        GUI.depth = 0;
        
		GUI.DrawTexture (new Rect (0.0f, 0.0f, Screen.width, Screen.height), texShadowBox);
		
		// E.g. on an 800x480 screen the panel starts at x = 400 - 170 = 230 and y = 240 - 100 =
		// 140.
		float groupX = (Screen.width >> 1) - (PANEL_REAL_WIDTH >> 1);
    	float groupY = (Screen.height >> 1) - (PANEL_REAL_HEIGHT >> 1);

        GUI.DrawTexture (new Rect (groupX, groupY, texPanel.width, texPanel.height), texPanel, ScaleMode.StretchToFill);
        
        GUI.BeginGroup (new Rect (groupX, groupY - 4, PANEL_REAL_WIDTH, PANEL_REAL_HEIGHT));
				
		GUI.Label (new Rect (0.0f, 4.0f, PANEL_REAL_WIDTH, 32), title, gs.GetStyle ("ObjectiveTitleBkg"));
		GUI.Label (new Rect (2.0f, 6.0f, PANEL_REAL_WIDTH, 32), title, gs.GetStyle ("ObjectiveTitle"));
        
        GUI.DrawTexture (new Rect (OBJ_X, OBJ_Y, texUnlockIcon.width, texUnlockIcon.height), texUnlockIcon);
        const int X_OFFSET = 60;
        const int Y_OFFSET = 2;
        float labelX = OBJ_X + X_OFFSET;
        float labelY = OBJ_Y + Y_OFFSET;
        GUI.Label (new Rect (labelX, labelY, texPanel.width - labelX - 10, 90), msg, gs.GetStyle ("ObjectiveLabelBkg"));
		GUI.Label (new Rect (labelX + 2, labelY + 2, texPanel.width - labelX - 10, 90), msg, gs.GetStyle ("ObjectiveLabel"));
				
		GUI.EndGroup ();
		
        float butX = (Screen.width >> 1) - (BUTTON_WIDTH >> 1);
        // With groupY 140 the button sits at y = 140 + 200 - 60 - 10 = 270, which is 10 pixels
        // above the panel's bottom edge.
        float butY = groupY + PANEL_REAL_HEIGHT - BUTTON_HEIGHT - 10;
        if (GUI.Button (new Rect (butX, butY, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty)) {
			SoundManager.PlaySound(SoundList.SND_BUTTON_CLICK);
			disableOnNextUpdate = 2;
		}
        
        GUI.Label (new Rect (butX, butY + 15, BUTTON_WIDTH, BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_OK), gs.GetStyle ("msgBoxOkButton"));
    }
    
    void Update() {
	    if (disableOnNextUpdate > 0) {
		    disableOnNextUpdate--;
		    if (disableOnNextUpdate == 0) {
				IsOpened = false;
				enabled = false;
				if ( _onClose != null)
					_onClose();
		    }
    	}
    }
    
    public void Show(string msg, OnMsgBoxUnLockEvent onClose ) {
		IsOpened = true;
		_onClose = onClose;
		this.msg = msg;
		disableOnNextUpdate = 0;
		enabled = true;
    }
    
    public void Show(string title, string msg, OnMsgBoxUnLockEvent onClose ) {
		this.title = title;
    	Show(msg, onClose);
    }
    
    public void Show(string msg, OnMsgBoxUnLockEvent onClose, Texture texIcon ) {
		// Overwrites the icon field itself, so the new icon stays for later shows made through the
		// other overloads.
		texUnlockIcon = texIcon;
    	Show(msg, onClose);
    }
    
    public void Hide() {
    	disableOnNextUpdate = 2;
    }
}
