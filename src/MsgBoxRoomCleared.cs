/*
 * Shows the end-of-room debrief panel. Show records the run's score and medal thresholds, picks a
 * medal and enables the component. OnGUI then slides the panel down from above the screen and
 * draws the room icon, a score bar with medal marks, the best and current scores, and three
 * buttons. A button press only changes the state: OnGUI slides the panel back up and, when the
 * slide ends, disables itself and either goes to room selection, reloads the current scene or runs
 * the callback given to Show. The component stays disabled until Show, and the static instance
 * lets IsOpened report whether a box is up.
 */
using UnityEngine;

public class MsgBoxRoomCleared : MonoBehaviour
{
	/// <summary>
	/// Drawn stretched over the whole screen behind the panel on every OnGUI call.
	/// </summary>
	public Texture texShadowBox;
	/// <summary>
	/// One of these skins is chosen on each OnGUI call; each must define the title, roomNum,
	/// highscoreLabel, highscorePoints, highscoreScorePoints and buttonLabel styles used there.
	/// </summary>
	public GUISkin fontsLD;
	public GUISkin fontsRD;

	/// <summary>
	/// Indices into texMedals and texMedalsMarks; showMedal holds one of these, or -1 for no medal.
	/// </summary>
	private const int MEDAL_BRONZE = 0;
	private const int MEDAL_SILVER = 1;
	private const int MEDAL_GOLD = 2;

	/// <summary>
	/// Set in Awake to the most recently awakened box and read only by IsOpened.
	/// </summary>
	private static MsgBoxRoomCleared instance;

	/// <summary>
	/// Layout offsets in pixels from the panel's top-left corner, sized for screens up to 480 wide;
	/// Start replaces them with doubled values on wider screens.
	/// </summary>
	private int ICON_X = 4;
	private int ICON_Y = 50;
	private int TIMEBAR_X = 100;
	private int TIMEBAR_Y = 120;
	/// <summary>
	/// The fill texture spans from MIN_X to MAX_X inside the bar, so its full width is 225 - 14 =
	/// 211 pixels here and 450 - 28 = 422 on wide screens.
	/// </summary>
	private int TIMEBAR_CONT_MIN_X = 14;
	private int TIMEBAR_CONT_MAX_X = 225;
	private int TIMEBAR_CONT_MIN_Y = 30;
	private int HIGHSCORE_Y = 60;
	private int SCORE_Y = 80;

	/// <summary>
	/// Seconds taken by both the slide in and the slide out.
	/// </summary>
	private float openTime = 1.0f;

	private OnMsgBoxRoomClearedEvent _onClose;

	/// <summary>
	/// Seconds elapsed in the current slide; reset by Show and when the opening slide ends.
	/// </summary>
	private float _accumTime;
	private State _state;
	/// <summary>
	/// Top edge of the panel, written only during slides, so it keeps its centred value while
	/// OPENED.
	/// </summary>
	private float msgY;

	/// <summary>
	/// Set by Show, which falls back to 0 when the given value is not below texRoomTypeIcon's
	/// length.
	/// </summary>
	private int	roomTypeNum;
	private int showMedal;
	/// <summary>
	/// Values passed to Show; startScore is the divisor that turns score and the medal thresholds
	/// into fractions of the bar width.
	/// </summary>
	private int score;
	private int startScore;
	private int silverScore;
	private int goldScore;

	private Texture texPanel;
	private Texture texTimeBar;
	private Texture texTimeBarContent;
	private Texture[] texRoomTypeIcon;
	private Texture[] texMedals;
	private Texture[] texMedalsMarks;

	private void Awake()
	{
		// Awake runs before any Start, so IsOpened can see this box from the first frame.
		instance = this;
	}

	private void Start()
	{
		_accumTime = 0.0f;

		// Keeps OnGUI from running until Show enables the component. Show must come after Start,
		// because Start would disable it again and Show reads texRoomTypeIcon, which Start fills.
		enabled = false;

		// Screens wider than 480 pixels use the RD texture folder and others LD; the same test
		// picks the layout values below.
		string path = Screen.width > 480 ? "RD" : "LD";
		texPanel = Resources.Load(string.Format("InGameGUI/{0}/Debrief/frame", path), typeof(Texture2D)) as Texture;
		texTimeBar = Resources.Load(string.Format("InGameGUI/{0}/Debrief/TimeBar", path), typeof(Texture2D)) as Texture;
		texTimeBarContent = Resources.Load(string.Format("InGameGUI/{0}/Debrief/TimeBarContent", path), typeof(Texture2D)) as Texture;

		// Icon order must match the room type numbers passed to Show; an out-of-range number falls
		// back to slot 0.
		texRoomTypeIcon = new Texture[6];
		texRoomTypeIcon[0] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/HospitalRoomIcon", path), typeof(Texture2D)) as Texture;
		texRoomTypeIcon[1] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/MansionRoomIcon", path), typeof(Texture2D)) as Texture;
		texRoomTypeIcon[2] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/PrisonRoomIcon", path), typeof(Texture2D)) as Texture;
		texRoomTypeIcon[3] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/TeslaRoomIcon", path), typeof(Texture2D)) as Texture;
		texRoomTypeIcon[4] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/BuddyBoxRoomIcon", path), typeof(Texture2D)) as Texture;
		texRoomTypeIcon[5] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/RoomIcons/MayaRoomIcon", path), typeof(Texture2D)) as Texture;

		texMedals = new Texture[3];
		texMedals[0] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/bronze", path), typeof(Texture2D)) as Texture;
		texMedals[1] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/silver", path), typeof(Texture2D)) as Texture;
		texMedals[2] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/gold", path), typeof(Texture2D)) as Texture;

		texMedalsMarks = new Texture[3];
		texMedalsMarks[0] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/bronze-mark", path), typeof(Texture2D)) as Texture;
		texMedalsMarks[1] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/silver-mark", path), typeof(Texture2D)) as Texture;
		texMedalsMarks[2] = Resources.Load(string.Format("InGameGUI/{0}/Debrief/gold-mark", path), typeof(Texture2D)) as Texture;
		
		if (Screen.width > 480)
		{
			ICON_X = 8;
			ICON_Y = 100;
			TIMEBAR_X = 200;
			TIMEBAR_Y = 210;
			TIMEBAR_CONT_MIN_X = 28;
			TIMEBAR_CONT_MAX_X = 450;
			TIMEBAR_CONT_MIN_Y = 60;
			HIGHSCORE_Y = 120;
			SCORE_Y = 160;
		}
	}

    // For updating positions
	private void OnGUI()
	{
		// Unlike the textures, the font skin comes from ConfigParams' device checks rather than
		// the screen width.
		GUISkin fonts = (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD()) ? fontsRD : fontsLD;
		
		// Updates movement
		if (_state == State.OPENING)
		{
			// OnGUI runs once per GUI event, often several times a frame, so time is added only on
			// Repaint to keep the slide at openTime seconds.
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			// Mathf.Lerp clamps its fraction to 0..1, so the panel stops exactly centred; with
			// Screen.height 320 and a 200-high panel it moves from -200 to 160 - 100 = 60.
			msgY = Mathf.Lerp(-texPanel.height, ((Screen.height >> 1) - (texPanel.height >> 1)), _accumTime / openTime);

			if (_accumTime >= openTime)
			{
				_accumTime = 0.0f;
				_state = State.OPENED;
			}
		}
		// Closing movement
		else if (_state == State.CLOSING || _state == State.GOING_ROOM_SEL || _state == State.GOING_ROOM_RESET)
		{
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			// Slides from the centred position back to fully above the screen over the same
			// openTime.
			msgY = Mathf.Lerp(((Screen.height >> 1) - (texPanel.height >> 1)), -(texPanel.height), _accumTime / openTime);
			if (_accumTime >= openTime) {
				// Disabling stops further OnGUI calls, but this call still goes on to draw the
				// panel below.
				enabled = false;
				if(_state == State.CLOSING){
					// The exit depends on the button pressed: Next runs the Show callback, Back
					// goes to room selection and Replay reloads the level.
					onNext();
				}else if(_state == State.GOING_ROOM_SEL){
					onRoomSelection();
				}else if(_state == State.GOING_ROOM_RESET){
					onRoomReset();
				}
			}
		}

		// Draws shadowbox
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), texShadowBox);
		
		// Draws the panel
		float msgX = ((Screen.width >> 1) - (texPanel.width >> 1));
		GUI.DrawTexture(new Rect(msgX, msgY, texPanel.width, texPanel.height), texPanel);

		// Draws header
		StringUtil.DrawLabel(new Rect(msgX + 16.0f, msgY + (texPanel.height * 0.04f), texPanel.width, 48.0f), StringConsts.ROOM_STATS, fonts.GetStyle("title"));

		// Draws medal image
		if (showMedal != -1)
			GUI.DrawTexture(new Rect(msgX + texPanel.width - texMedals[showMedal].width - 10, msgY + 8.0f, texMedals[showMedal].width, texMedals[showMedal].height), texMedals[showMedal]);

		//draws room icon and number
		int roomNum = NowPlaying.roomNum + 1;
		GUI.DrawTexture(new Rect(msgX + ICON_X, msgY + ICON_Y, texRoomTypeIcon[roomTypeNum].width, texRoomTypeIcon[roomTypeNum].height), texRoomTypeIcon[roomTypeNum]);

		StringUtil.DrawLabel(new Rect(msgX + ICON_X, msgY + ICON_Y + texRoomTypeIcon[roomTypeNum].height, texRoomTypeIcon[roomTypeNum].width, 24), StringConsts.ROOM, fonts.GetStyle("roomNum"));
		// The number is drawn 22 pixels right of where the ROOM label starts, in the same style.
		GUI.Label(new Rect(msgX + ICON_X + 22, msgY + ICON_Y + texRoomTypeIcon[roomTypeNum].height, texRoomTypeIcon[roomTypeNum].width, 24), roomNum.ToString(), fonts.GetStyle("roomNum"));           

		//draws highscore
		drawBar(msgX + TIMEBAR_X, msgY + TIMEBAR_Y);

		StringUtil.DrawLabel(new Rect(msgX + TIMEBAR_X + 8, msgY + HIGHSCORE_Y, 100, 24), StringConsts.PERSONAL_HIGHSCORE, fonts.GetStyle("highscoreLabel"));
		StringUtil.DrawLabel(new Rect(msgX + TIMEBAR_X + 8, msgY + SCORE_Y, 100, 24), StringConsts.CURRENT_SCORE, fonts.GetStyle("highscoreLabel"));

		// The top value is the larger of the passed score and the time left, the same value Show
		// used to pick the medal; the second label shows score alone.
		int timeLeft = GameState.GetTimeLeft();
		
		int bestScore = (score > timeLeft) ? score : timeLeft;
		GUI.Label(new Rect(msgX - 10, msgY + HIGHSCORE_Y, texPanel.width - (texPanel.width * 0.02f), 24.0f), bestScore.ToString(), fonts.GetStyle("highscorePoints"));			
		GUI.Label(new Rect(msgX - 10, msgY + SCORE_Y, texPanel.width - (texPanel.width * 0.02f), 24.0f), score.ToString(), fonts.GetStyle("highscoreScorePoints"));
		
		// Draws buttons
		float buttonH = texPanel.height * 0.2f;
		// Three buttons fill the panel width; each is a third of it minus 10, placed at 8, buttonW
		// + 16 and 2 * buttonW + 24 from the panel's left edge.
		float buttonW = ((texPanel.width) / 3f) - 10;
		
		// Close button
		if (GUI.Button(new Rect(msgX + 8.0f, msgY + texPanel.height - buttonH - 8.0f, buttonW, buttonH), string.Empty))
		{
			SoundManager.PlaySound(SoundEnum.MENU_OK);
			// Pressing only sets the state; the exit action waits until the closing slide finishes
			// in a later OnGUI call.
			_state = State.GOING_ROOM_SEL;
		}
		// Vertical offset of the label inside a button, as a fraction of the button's height.
		float secondLabelMarginLocal = ConfigParams.ScreenIsIPhone4() ? 0.25f : 0.15f;

		StringUtil.DrawLabel(new Rect(msgX + 8.0f, msgY + texPanel.height - buttonH + ((buttonH * secondLabelMarginLocal)), buttonW, 24), StringConsts.MENU_BACK, fonts.GetStyle("buttonLabel"));

		// Reload button
		if (GUI.Button(new Rect(msgX + buttonW + 16, msgY + texPanel.height - buttonH - 8.0f, buttonW, buttonH), string.Empty))
		{
			SoundManager.PlaySound(SoundEnum.MENU_OK);
			_state = State.GOING_ROOM_RESET;
		}

		// retry labels aren't centering in KO so this fixes that
		if (ConfigParams.language == "ko") {
			StringUtil.DrawLabel(new Rect(msgX + buttonW + 16, msgY + texPanel.height - buttonH + ((buttonH * secondLabelMarginLocal)), buttonW, 24), StringConsts.REPLAY, fonts.GetStyle("buttonLabel"));
		} else {
		// if not KO, center texts - only FR tested
			float firstLabelMarginLocal = ConfigParams.ScreenIsIPhone4() ? 0.15f : 0.0f;
			float secondLabelMarginLocal_SecondPart = ConfigParams.ScreenIsIPhone4() ? 0.45f : 0.35f;
			// Here the replay caption is split over two lines, REPLAY above ROOM, each with its
			// own vertical offset.
			GUI.Label(new Rect(msgX + buttonW + 16 , msgY + texPanel.height - buttonH + ((buttonH * firstLabelMarginLocal)),	buttonW, 24), Strings.Get(StringConsts.REPLAY), fonts.GetStyle("buttonLabel"));
			GUI.Label(new Rect(msgX + buttonW + 16, msgY + texPanel.height - buttonH + ((buttonH * secondLabelMarginLocal_SecondPart)), buttonW, 24), Strings.Get(StringConsts.ROOM), fonts.GetStyle("buttonLabel"));
		}

		// Next button
		if (GUI.Button(new Rect(msgX + (buttonW * 2) + 24, msgY + texPanel.height - buttonH - 8.0f, buttonW, buttonH), string.Empty))
		{
			SoundManager.PlaySound(SoundEnum.MENU_OK);
			_state = State.CLOSING;
		}		

		StringUtil.DrawLabel(new Rect(msgX + (buttonW * 2) + 24, msgY + texPanel.height - buttonH + ((buttonH * secondLabelMarginLocal)), buttonW, 24), StringConsts.NEXT, fonts.GetStyle("buttonLabel"));
	}

	private void drawBar(float x, float y)
	{
		// Inset of the medal marks from the bar's corner.
		int left = 7;
		int top = 5;
//draw bar
		GUI.DrawTexture(new Rect(x, y, texTimeBar.width, texTimeBar.height), texTimeBar);

//Draw content
		float percent = Mathf.Clamp((float)score/(float)startScore, 0.0f, 1.0f);
		
		// The fill width is the track width times score / startScore, clamped to 0..1: with score
		// 60 and startScore 120 on a small screen it is 211 * 0.5 = 105.5 pixels. The division is
		// in float, so a zero startScore does not throw.
		GUI.DrawTexture(new Rect(x + TIMEBAR_CONT_MIN_X, y + TIMEBAR_CONT_MIN_Y, (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X)*percent, texTimeBarContent.height), texTimeBarContent);

//Draw Bronze Medal mark
		GUI.DrawTexture(new Rect(x + left, y + top, texMedalsMarks[0].width, texMedalsMarks[0].height), texMedalsMarks[0]);

//Draw Silver Medal mark
		float silverPercent = Mathf.Clamp((float)silverScore/(float)startScore, 0.0f, 1.0f);
		
		GUI.DrawTexture(new Rect(x + left + (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X)*silverPercent, y + top, texMedalsMarks[1].width, texMedalsMarks[1].height), texMedalsMarks[1]);

//Draw Gold Medal mark
		float goldPercent = Mathf.Clamp((float)goldScore/(float)startScore, 0.0f, 1.0f);
		
		GUI.DrawTexture(new Rect(x + left  + (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X)*goldPercent, y + top, texMedalsMarks[2].width, texMedalsMarks[2].height), texMedalsMarks[2]);
	}	


	
	/// <summary>
	/// Stores the values, chooses the medal and restarts the opening slide from above the screen;
	/// calling it again while the box is open restarts the slide.
	/// </summary>
	public void Show(int roomTypeNum, int score, int startScore, int silverScore, int goldScore, OnMsgBoxRoomClearedEvent onClose)
	{
		this._onClose = onClose;

		this.score = score;
		this.startScore = startScore;
		this.silverScore = silverScore;
		this.goldScore = goldScore;

		if (roomTypeNum < texRoomTypeIcon.Length)
			this.roomTypeNum = roomTypeNum;
		else 
			this.roomTypeNum = 0;

		int timeLeft = GameState.GetTimeLeft();
		// Medals go by the larger of score and time left: zero gives none, otherwise gold at or
		// above goldScore, then silver at or above silverScore, else bronze. With silver 20 and
		// gold 40, a best of 25 gives silver.
		int bestScore = (score > timeLeft) ? score : timeLeft;
		
		// Not won
		if (bestScore == 0)
		{
			showMedal = -1;
		}
		// Gold Medal
		else if (bestScore >= goldScore)
		{
			showMedal = MEDAL_GOLD;
		}
		// Silver Medal
		else if (bestScore >= silverScore)
		{
			showMedal = MEDAL_SILVER;
		}
		// Bronze Medal
		else
		{
			showMedal = MEDAL_BRONZE;
		}

		_state = State.OPENING;
		_accumTime = 0.0f;
		// Enabling turns on OnGUI and makes IsOpened return true.
		enabled = true;
	}
	
	/// <summary>
	/// Does nothing; the box leaves the screen only through its buttons and the closing slide.
	/// </summary>
	public void Hide()
	{
	}	

	private void onRoomSelection()
	{
		GameManager.GoToRoomSelection();
	}

	private void onRoomReset()
	{
		// Reloads the currently loaded scene by its index.
		Application.LoadLevel(Application.loadedLevel);
	}

	private void onNext()
	{
		// Runs the callback passed to Show.
		_onClose();
	}

	public static bool IsOpened()
	{
		// The box counts as open while its component is enabled, from Show until the closing slide
		// ends; with no instance the result is false.
		if (instance != null)
			return instance.enabled;
		return false;
	}

	/// <summary>
	/// Slide phase. CLOSING, GOING_ROOM_SEL and GOING_ROOM_RESET all slide out and differ only in
	/// the action taken at the end.
	/// </summary>
	private enum State
	{
		OPENING,
		OPENED,
		COUNTING,
		CLOSING,
		GOING_ROOM_SEL,
		GOING_ROOM_RESET
	}
}
