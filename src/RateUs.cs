/*
 * Decides from stored play data whether to ask for a rating, and draws that dialog. SessionStart
 * counts launches in PlayerPrefs and stamps the install date. Check reads those values and the
 * Rated flag to set showMessage, which Draw then renders. Each button hides the dialog, runs the
 * callback and disables the component.
 */
using UnityEngine;
using System;

public class RateUs : MonoBehaviour {
    public int PROMPT_AT;
	public string LINK_TO_MARKET;
	public int DAYS_AFTER_INSTALL;
    public bool DEBUG_MODE = false;
	
	public Texture backdrop;
	public GUIStyle fontTitle;
	public GUIStyle fontBody;
	
	private bool showMessage = false;
	private OnClose onClose = null;

    /// <summary>
    /// Survives scene loads, so the dialog and its callback outlive a scene change.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(this);
    }

	public void SetOnClose(OnClose onClose) {
		this.onClose = onClose;
	}
	public void Check() {
        if (DEBUG_MODE) {
            Debug.Log(String.Format("RateUs: Showed because DEBUG_MODE is on"));
            showMessage = true;
        }
        else {
			bool Rated = PlayerPrefs.GetInt("Rated",0) == 1 ? true : false;
			
			if (!Rated) {
				// A missing InstallDate defaults to now, giving 0 days, so only a
				// DAYS_AFTER_INSTALL of 0 or less passes.
				TimeSpan dateDiff = DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("InstallDate",DateTime.Now.ToString()));
				
				if (dateDiff.Days >= DAYS_AFTER_INSTALL) {
					int SessionCount = PlayerPrefs.GetInt("SessionCount",0);
					
					// With PROMPT_AT at 5, a stored count of 4 gives false and a count of 5 gives
					// true.
					showMessage = SessionCount >= PROMPT_AT ? true : false;
                    Debug.Log(String.Format("RateUs: TimeSpan: {0} SessionCount: {1} ShowMsg: {2}", dateDiff.Days, SessionCount, showMessage));
				} else {
					Debug.Log(String.Format("RateUs: TimeSpan: {0} WILL NOT SHOW MESSAGE", dateDiff.Days));
					showMessage = false;
				}
			} else {
				Debug.Log(String.Format("RateUs: The game was already rated or the player chose No"));
			}
        }
	}
	
	/// <summary>
	/// Must be called during an OnGUI pass; &gt;&gt;1 halves sizes to center the backdrop, so a
	/// screen 800 wide and a backdrop 400 wide give x 200.
	/// </summary>
	public void Draw() {
		if(showMessage) {
			GUI.DrawTexture(new Rect((Screen.width>>1) - (backdrop.width>>1), (Screen.height>>1) - (backdrop.height>>1), backdrop.width, backdrop.height), backdrop);
			GUI.Label(new Rect((Screen.width>>1) - (backdrop.width>>1), (Screen.height>>1) - (backdrop.height>>1)+10, backdrop.width, 22), "Rate the Game", fontTitle);
			GUI.Label(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + 40, backdrop.width-20, backdrop.height), "Your positive rating helps us to improve the game!", fontBody);
			
			int space1 = 85;
			int space2 = 15;
			int space3 = 60;
			
			int height = 54;
			
			// The buttons have empty captions; each label is drawn 15 pixels lower over its
			// button, and the button tops sit 85, 145 and 205 below the backdrop top.
			if (GUI.Button(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1, backdrop.width-20, height), string.Empty)) {
                showMessage = false;
				
                PlayerPrefs.SetInt("Rated", 1);
                Application.OpenURL(LINK_TO_MARKET);
				
                if (onClose != null)
                    onClose();

                // Disabling stops Unity's calls into this component.
                enabled = false;
			}
			
			GUI.Label(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1 + space2, backdrop.width-20, height), "Yes, sure!", fontTitle);
			
			// Stores Rated without opening the store, so declining also ends future prompts.
			if (GUI.Button(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1 + space3, backdrop.width-20, height), string.Empty)) {
                showMessage = false;
				
                PlayerPrefs.SetInt("Rated", 1);
				
                if (onClose != null)
                    onClose();

				enabled = false;
			}
			
			GUI.Label(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1 + space3 + space2, backdrop.width-20, height), "No, thanks.", fontTitle);
			
			// Leaves Rated unset, so a later Check can show the dialog again.
			if (GUI.Button(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1 + (space3*2), backdrop.width-20, height), string.Empty)) {
                showMessage = false;
				
                if (onClose != null)
                    onClose();

                enabled = false;
			}
			
			GUI.Label(new Rect((Screen.width>>1) - (backdrop.width>>1)+10, (Screen.height>>1) - (backdrop.height>>1) + space1 + (space3*2) + space2, backdrop.width-20, height), "Probably later!", fontTitle);
			
		}
	}

	// static
	public static void SessionStart() {
		// Call once per launch before Check; only the first call, at count 0, stamps the install
		// date.
		int SessionCount = PlayerPrefs.GetInt("SessionCount",0);
		
        if (SessionCount == 0)
            PlayerPrefs.SetString("InstallDate", DateTime.Now.ToString());
		
        SessionCount++;
		
        PlayerPrefs.SetInt("SessionCount", SessionCount);
	}
	
	public bool HaveToShowMessage() {
		return showMessage;
	}
	
    public delegate void OnClose();
}
