/*
 * Extras screen that shows a grid of postcard icons and, once one is picked, a horizontally
 * scrollable comic strip loaded from Resources. OnGUI runs a state machine. SELECTOR draws the
 * icons: unlocked ones open a strip and locked ones open a hint MsgBox. STRIP_LOAD loads the
 * frames in one pass and computes the scroll limit, and STRIP draws them at stripXPos. Update
 * turns mouse drags into the selector's vertical anchor or the strip's horizontal offset and finds
 * the icon under the pointer. The back button goes from a strip to the selector, or from the
 * selector to the main menu scene.
 */
using UnityEngine;

public class ShowStrips : MonoBehaviour
{
	/// <summary>
	/// Upper limit for anchor, the amount by which a vertical drag scrolls the selector's title
	/// background and heading up.
	/// </summary>
	private const float MAX_ANCHOR_VALUE = 260;
	private const float MAX_BAR_VALUE = 70;
	
	public Texture backdrop;
	public Texture titleBkg;
	public Texture footer;
	public Texture magazine;
	public Texture[] texPostcardIcons;
	public Texture[] texPostcardIconsDis;
	public Texture[] texPostcardIconsHover;
	/// <summary>
	/// Start overwrites entries 0 to 5, so the array must hold at least six rects.
	/// </summary>
	public Rect[] rectPostcard;
	/// <summary>
	/// Frame count of each strip, indexed by postcard slot; STRIP_LOAD allocates that many
	/// textures.
	/// </summary>
	public int[] stripFrameCount;
	public Texture texShadowBox;
	public GUISkin gs;
	public Texture[] texIcons;
	private int curPostcard;
	private bool startFlip;
	
	
	enum State
	{
		SELECTOR,
		STRIP,
		STRIP_LOAD,
		LOADING
	}
	
	private State _state;
	
	
	private int showingPostcard;
	private bool _isLoading;
	private bool _showingMsg;
	private float _accumTime;
	private MsgBox _msgBox;
	private BackButton backButton;
	private float anchor;
	private float lastMouseYPos;
	private float lastMouseXPos;
	private bool mouseButtonClicked;
	
	private float SEL_BUTTON_HEIGHT;
	
	private GUIStyle stripStyleFront;
	private GUIStyle stripStyleDis;
	
	
	/// <summary>
	/// Gap in pixels between successive strip frames, used both when drawing and in the width
	/// total.
	/// </summary>
	private int distanceBetweenStripFrames = 10;
	private Texture2D[] currentStrip;
	private float stripXPos;
	private int currentStripWidth;
	
	private int STRIP_WIDTH;
	private int STRIP_HEIGHT;
	
	/// <summary>
	/// Index of the postcard rect under the pointer, or -1; Update sets it each frame and OnGUI
	/// uses it to pick the hover texture.
	/// </summary>
	private int hovering;
		// Use this for initialization
	
	void Start ()
	{
		// Every postcard slot is sized from the first icon, so the icons are expected to share its
		// size.
		STRIP_WIDTH = texPostcardIcons[0].width;
		STRIP_HEIGHT = texPostcardIcons[0].height;
		hovering = -1;
		curPostcard = 0;
		// Two rows: the top row ends 10% of the screen height above the middle and the bottom row
		// starts at the middle; e.g. a 768-high screen with 200-high icons gives top = 384 - 76.8
		// - 200 = 107.2.
		float top = (Screen.height >> 1) - 0.1f*Screen.height - STRIP_HEIGHT;
		float bottom = (Screen.height >> 1);
		if (ConfigParams.ScreenIsAndroidRD()) {
			top = (Screen.height >> 1) - 0.01f*Screen.height - STRIP_HEIGHT;
			bottom = (Screen.height >> 1) + 0.01f*Screen.height;
		}
		
		// Three columns with a gap of 10% of the width beside the centred middle icon; e.g. width
		// 1024 and icon 200 give left = 109.6, mid = 412, right = 714.4.
		float left = (Screen.width >> 1) - 0.1f*Screen.width - STRIP_WIDTH - (STRIP_WIDTH >> 1);
		float mid = (Screen.width >> 1) -  (STRIP_WIDTH >> 1);
		float right = (Screen.width >> 1) + 0.1f*Screen.width + (STRIP_WIDTH >> 1);
		rectPostcard[0] = new Rect(left, top, STRIP_WIDTH, STRIP_HEIGHT);
		rectPostcard[1] = new Rect(mid, top, STRIP_WIDTH, STRIP_HEIGHT);
		rectPostcard[2] = new Rect(right, top, STRIP_WIDTH, STRIP_HEIGHT);
		rectPostcard[3] = new Rect(left, bottom, STRIP_WIDTH, STRIP_HEIGHT);
		rectPostcard[4] = new Rect(mid, bottom, STRIP_WIDTH, STRIP_HEIGHT);
		rectPostcard[5] = new Rect(right, bottom, STRIP_WIDTH, STRIP_HEIGHT);
		
		_state = State.SELECTOR;
		
		_isLoading = false;
		_showingMsg = false;
		// The MsgBox must sit on the same GameObject.
		_msgBox = gameObject.GetComponent(typeof(MsgBox)) as MsgBox;
		
		// Strings load only once per run, from a path built from the configured language code.
		if (!Strings.IsLoaded())
		{
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		
		BackButton.gs = gs;
		backButton = new BackButton(onBackClickGoToMainMenu);
		
		anchor = 0;
		lastMouseYPos = GameInput.MouseY;
		lastMouseXPos = GameInput.MouseX;
		mouseButtonClicked = false;
	}
	
	private void OnGUI()
	{
		if (_state == State.SELECTOR)
		{
			GUI.DrawTexture(new Rect(0, 0,
					backdrop.width, backdrop.height),
					backdrop, ScaleMode.StretchToFill);
			
			GUI.DrawTexture(new Rect(0, 0 - anchor,
					titleBkg.width, titleBkg.height),
					titleBkg);
			if (footer != null)
			{				
				GUI.DrawTexture(new Rect(Screen.width - footer.width, Screen.height - footer.height, footer.width, footer.height), footer);
			}

			int labelHeight = (ConfigParams.ScreenIsLD()) ? 20 : 40;
			StringUtil.DrawLabel(new Rect(4, 6-anchor, Screen.width, labelHeight), StringConsts.MENU_EXTRAS,
				gs.GetStyle("mainMenuLabelBigHD"), gs.GetStyle("mainMenuLabelBigHDBkg"));
		
			int i = 0;
			// Slots 0 to 3 map to postcards (0, i); slots 5 and 4 are checked separately against
			// postcards (1, 0) and (2, 0), so for them the slot index differs from the postcard
			// id.
			for (i = 0; i < 4; i++)
			{
				if (GameState.IsPostcardUnlocked(0, i))
				{
					// While a hint box is up the icons are drawn as plain textures instead of
					// buttons, so clicks can't reach them through the box.
					if (_showingMsg)
						GUI.DrawTexture(rectPostcard[i], texPostcardIcons[i]);
					else if (GUI.Button(rectPostcard[i], (hovering == i ? texPostcardIconsHover[i] : texPostcardIcons[i]), gs.GetStyle("InvisibleButton")))
					{ //showGallery
						SoundManager.PlaySound(SoundEnum.MENU_SELECT);
						// Selecting switches to STRIP_LOAD; the frames load on the next OnGUI
						// pass.
						_state = State.STRIP_LOAD;
						showingPostcard = i;
					}
				}
				else
				{
					if (_showingMsg)
						GUI.DrawTexture(rectPostcard[i], texPostcardIconsDis[i]);
					else if (GUI.Button(rectPostcard[i], texPostcardIconsDis[i], gs.GetStyle("InvisibleButton")))
					{
						_showingMsg = true;
						// Hint strings for slots 0..3 are taken by adding the slot to
						// StringConsts.EXTRA_1_MSG, so those four enum values must stay consecutive
						// and in order.
						_msgBox.Show(StringConsts.EXTRA_1_MSG + i, 10,
							new OnCloseMsgBox(onCloseMsg), texIcons[i]);
					}
				}
			}
			
			if (GameState.IsPostcardUnlocked(1, 0))
			{
				if (_showingMsg)
					GUI.DrawTexture(rectPostcard[5], texPostcardIcons[5]);
				else if (GUI.Button(rectPostcard[5], (hovering == 5 ? texPostcardIconsHover[5] : texPostcardIcons[5]), gs.GetStyle("InvisibleButton")))
				{
					SoundManager.PlaySound(SoundEnum.MENU_SELECT);
					_state = State.STRIP_LOAD;
					showingPostcard = 5;
				}
			}
			else
			{
				if (_showingMsg)
					GUI.DrawTexture(rectPostcard[5], texPostcardIconsDis[5]);
				else if (GUI.Button(rectPostcard[5], texPostcardIconsDis[5], gs.GetStyle("InvisibleButton")))
				{
					_showingMsg = true;
					_msgBox.Show( StringConsts.EXTRA_5_MSG, 10,
							new OnCloseMsgBox(onCloseMsg), texIcons[5]);
				}
			}
			
			if (GameState.IsPostcardUnlocked(2, 0))
			{
				if (_showingMsg)
					GUI.DrawTexture(rectPostcard[4], texPostcardIcons[4]);
				else if (GUI.Button(rectPostcard[4], (hovering == 4 ? texPostcardIconsHover[4] : texPostcardIcons[4]), gs.GetStyle("InvisibleButton")))
				{
					SoundManager.PlaySound(SoundEnum.MENU_SELECT);
					_state = State.STRIP_LOAD;
					showingPostcard = 4;
				}
			}
			else
			{
				if (_showingMsg)
					GUI.DrawTexture(rectPostcard[4], texPostcardIconsDis[4]);
				else if (GUI.Button(rectPostcard[4], texPostcardIconsDis[4], gs.GetStyle("InvisibleButton")))
				{
					_showingMsg = true;
					_msgBox.Show(StringConsts.EXTRA_6_MSG, 10,
							new OnCloseMsgBox(onCloseMsg), texIcons[4]);
				}
			}
		
			if (!ConfigParams.ScreenIsAndroidRD()) {
				GUI.DrawTexture(new Rect(Screen.width - magazine.width, Screen.height - magazine.height, magazine.width, magazine.height), magazine);
			}
			
			backButton.Draw(onBackClickGoToMainMenu);
		}
		else if (_state == State.STRIP_LOAD)
		{
			
			
			// Frames load synchronously; file names count strips from 1 and frames from 0, e.g.
			// slot 4, frame 2 is Strips/strip5-2, or Strips/<language>/strip5-2 for other
			// languages, falling back to the English path when the localized file is missing.
			currentStrip = new Texture2D[stripFrameCount[showingPostcard]];
			currentStripWidth = 0;
			for (int i = 0; i < currentStrip.Length; i++)
			{
				if(ConfigParams.language == "en") {
					currentStrip[i] = Resources.Load(string.Format("Strips/strip{0}-{1}",
									showingPostcard + 1, i), typeof(Texture2D)) as Texture2D;
				} else {
					currentStrip[i] = Resources.Load(string.Format("Strips/{0}/strip{1}-{2}",
									ConfigParams.language, showingPostcard + 1, i), typeof(Texture2D)) as Texture2D;
					if( currentStrip[i] == null ) {
						Debug.Log( "Cannot load the language specific version. Loading default version (english)" );
						currentStrip[i] = Resources.Load(string.Format("Strips/strip{0}-{1}",
										showingPostcard + 1, i), typeof(Texture2D)) as Texture2D;
					}
				}
				
				currentStripWidth += currentStrip[i].width + distanceBetweenStripFrames;
			}
			// The loop adds one gap too many; subtracting it and the screen width leaves the
			// scroll range. Example: three 800-wide frames on a 1024 screen give 2430 - 10 - 1024
			// = 1396, so stripXPos runs from -1396 to 0.
			currentStripWidth -= distanceBetweenStripFrames + Screen.width;
			stripXPos = 0;
			_state = State.STRIP;
		}
		else if (_state == State.STRIP)
		{
			
				// On LD screens the strip is drawn without the backdrop and header.
				if( !ConfigParams.ScreenIsLD() )
				{
					GUI.DrawTexture(new Rect(0, 0,
							backdrop.width, backdrop.height),
							backdrop, ScaleMode.StretchToFill);
					
					GUI.DrawTexture(new Rect(0, 0 - anchor,
							titleBkg.width, titleBkg.height),
							titleBkg);
					
					if (footer != null)
					{				
						GUI.DrawTexture(new Rect(Screen.width - footer.width, Screen.height - footer.height, footer.width, footer.height), footer);
					}
					
					StringUtil.DrawLabel(new Rect(4, 6 - anchor, Screen.width, 40), StringConsts.MENU_EXTRAS,
							gs.GetStyle("mainMenuLabelBigHD"),
							gs.GetStyle("mainMenuLabelBigHDBkg"));
				}
			
			// Frames are laid out left to right from stripXPos, each followed by the gap.
			float XPos = stripXPos;
			
			for (int i = 0; i < currentStrip.Length; i++)
			{
				int stripWidth = currentStrip[i].width;
				int stripHeight = currentStrip[i].height;
				if (currentStrip[i] != null)
				{
					GUI.DrawTexture(new Rect(XPos, (Screen.height >> 1) - (stripHeight >> 1),
							stripWidth, stripHeight), currentStrip[i]);
				}
				XPos += stripWidth + distanceBetweenStripFrames;
			}
			
			
			// On HD screens the swipe hint sits 15% of the way down; on other screens it sits at
			// the top, and AndroidRD screens use their own position.
			float hintHeightPos = (ConfigParams.ScreenIsHD()) ? (Screen.height*(0.15f)) : 0;
			if(ConfigParams.ScreenIsAndroidRD()) {
				StringUtil.DrawLabel(new Rect(Screen.width*.27f, Screen.height * .08f + 1, Screen.width, 10), StringConsts.SWIPE_TO_MOVE,
				gs.GetStyle("mainMenuLabelSub"),
				gs.GetStyle("mainMenuLabelSubBkg"));
			} else {
			StringUtil.DrawLabel(new Rect(4, hintHeightPos, Screen.width, 10), StringConsts.SWIPE_TO_MOVE,
				gs.GetStyle("mainMenuLabelSub"),
				gs.GetStyle("mainMenuLabelSubBkg"));
			}
			
			backButton.Draw(onBackClickGoToSelector);
		}
		
		// The loading overlay and the message box are drawn last, so they cover everything else.
		if (_isLoading)
		{
			drawLoadingScreen();
		}
		
		if (_showingMsg)
			_msgBox.Draw();
	}
	
	private void Update ()
	{
		float mouseXPos = GameInput.MouseX;
		float mouseYPos = GameInput.MouseY;
		// On the first frame the button is held, the current position becomes the reference, so a
		// drag starts without a jump.
		if (Input.GetMouseButton(0))
		{
			if (!mouseButtonClicked)
			{
				lastMouseYPos = mouseYPos;
				lastMouseXPos = mouseXPos;
				mouseButtonClicked = true;
			}
			
			// Vertical dragging applies only in the selector on non-HD screens; anchor changes by
			// the pointer's Y movement and is clamped to 0..MAX_ANCHOR_VALUE.
			if (ConfigParams.ScreenIsHD() == false && _state == State.SELECTOR)
			{
				if (lastMouseYPos != mouseYPos)
				{
					anchor -= (lastMouseYPos - mouseYPos);
					lastMouseYPos = mouseYPos;
					anchor = Mathf.Clamp(anchor,0,MAX_ANCHOR_VALUE);
				}
			}
			else if (_state == State.STRIP)
			{
				if (lastMouseXPos != mouseXPos)
				{
					// The strip follows the pointer's X movement one to one.
					stripXPos -= (lastMouseXPos - mouseXPos);
					lastMouseXPos = mouseXPos;
					// The range is from -currentStripWidth to 0; a strip narrower than the screen
					// stays at 0.
					stripXPos = Mathf.Clamp(stripXPos,Mathf.Min(-currentStripWidth,0),0);
				}
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			mouseButtonClicked = false;
		}

		// The hover test flips Y with Screen.height - mouseYPos to compare against the rects' GUI
		// coordinates, whose origin is at the top left; if rects overlap, the last match wins.
		hovering = -1;
		for(int i = 0; i < rectPostcard.Length; i++) {
			if(rectPostcard[i].x <= mouseXPos && mouseXPos <= rectPostcard[i].x + rectPostcard[i].width && 
				rectPostcard[i].y <= (Screen.height-mouseYPos) && (Screen.height-mouseYPos) <= rectPostcard[i].y + rectPostcard[i].height) {
				hovering = i;
			}
		}
	}
	
	/// <summary>
	/// Darkens the whole screen, adds a second 60-pixel band across the middle, and draws the
	/// loading label inside it.
	/// </summary>
	private void drawLoadingScreen()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		
		GUI.DrawTexture(new Rect(0, (Screen.height >> 1)- 30, Screen.width, 60), texShadowBox);
		
		StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1)- 20, Screen.width, Screen.height), StringConsts.MENU_LOADING,
			gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
	}
	
	/// <summary>
	/// Callback passed to MsgBox.Show; clearing the flag makes the icons clickable again and stops
	/// drawing the box.
	/// </summary>
	public void onCloseMsg ()
	{
		Debug.Log("onCloseMsg");
		_showingMsg = false;
	}
	
	/// <summary>
	/// _isLoading makes OnGUI draw the loading overlay on later passes while the main menu scene
	/// loads.
	/// </summary>
	private void onBackClickGoToMainMenu()
	{
		_isLoading = true;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	
	/// <summary>
	/// Returns to the icon grid; the loaded frames stay in currentStrip until the next selection
	/// replaces them.
	/// </summary>
	private void onBackClickGoToSelector()
	{
		_state = State.SELECTOR;
	}
}
