/*
 * Shows a room stats panel before play. Show loads the textures if needed, stores the medal
 * thresholds, picks a medal and message from the time left, and enables the component. OnGUI
 * slides the panel in from above and draws the room icon, a time bar with medal marks, the time
 * left, the medal message, and Back and Play buttons. A press sets the state; the panel slides
 * back up, and when the slide ends the component disables itself and runs the cancel or close
 * callback passed to Show. Textures load lazily, so Show works whether or not Start has run.
 */
using UnityEngine;

public class MsgBoxRoomStats : MonoBehaviour
{
	/// <summary>
	/// Stretched over the whole screen behind the panel.
	/// </summary>
	public Texture texShadowBox;
	public GUISkin fontsLD;
	/// <summary>
	/// One skin is chosen per OnGUI call by screen width; each must define the title, roomNum,
	/// highscoreLabel, highscorePoints, roomStatMessage and buttonLabel styles.
	/// </summary>
	public GUISkin fontsRD;

	private const int MEDAL_BRONZE = 0;
	private const int MEDAL_SILVER = 1;
	private const int MEDAL_GOLD = 2;

	/// <summary>
	/// Layout offsets from the panel's corner for screens up to 480 wide; loadTextures replaces
	/// them with doubled values on wider screens.
	/// </summary>
	private int ICON_X = 4;
	private int ICON_Y = 50;
	private int TIMEBAR_X = 100;
	private int TIMEBAR_Y = 90;
	/// <summary>
	/// The fill track runs from MIN_X to MAX_X, making it 211 pixels wide here and 422 on wide
	/// screens.
	/// </summary>
	private int TIMEBAR_CONT_MIN_X = 14;
	private int TIMEBAR_CONT_MAX_X = 225;
	private int TIMEBAR_CONT_MIN_Y = 30;
	private int HIGHSCORE_Y = 50;
	private int SCORE_Y = 70;
	private int MSG_POS_Y = 136;

	/// <summary>
	/// Seconds taken by each slide, in and out.
	/// </summary>
	private float openTime = 0.75f;

	private OnMsgBoxRoomStatsEvent _onClose;
	/// <summary>
	/// The cancel callback runs after the Back slide ends, and the close callback after the Play
	/// slide ends.
	/// </summary>
	private OnMsgBoxRoomStatsEvent _onCancel;

	private float _accumTime;
	private State _state;
	private float msgY;

	private int	roomTypeNum;
	private int showMedal;
	private int startScore;
	private int silverScore;
	private int goldScore;

	/// <summary>
	/// String key for the medal message, chosen in Show.
	/// </summary>
	private StringConsts medalMessageSC;

	private Texture texPanel;
	private Texture texTimeBar;
	private Texture texTimeBarContent;
	private Texture[] texRoomTypeIcon;
	private Texture[] texMedals;
	private Texture[] texMedalsMarks;

	/// <summary>
	/// Stays -1 unless Start finds a SoundList-tagged object; the value is passed to
	/// SoundManager.PlaySound as is.
	/// </summary>
	private int buttonClickSoundId = -1;

	private void Start()
	{
		_accumTime = 0.0f;

		// The click sound is looked up once; without a SoundList-tagged object the id stays -1.
		GameObject go = GameObject.FindWithTag("SoundList");
		if (go != null)
		{
			SoundList soundList = go.GetComponent<SoundList>();
			buttonClickSoundId = soundList.GetByName("ButtonClick");
		}

		loadTextures();
	}

	private void loadTextures()
	{
		// texPanel doubles as the loaded flag, so the loads and the layout change run once
		// whichever of Start or Show calls first. If the frame texture fails to load, the loads
		// repeat on every call.
		if (texPanel == null)
		{
			string path = Screen.width > 480 ? "RD" : "LD";
			texPanel = Resources.Load(string.Format("InGameGUI/{0}/Debrief/frame", path), typeof(Texture2D)) as Texture;
			texTimeBar = Resources.Load(string.Format("InGameGUI/{0}/Debrief/TimeBar", path), typeof(Texture2D)) as Texture;
			texTimeBarContent = Resources.Load(string.Format("InGameGUI/{0}/Debrief/TimeBarContent", path), typeof(Texture2D)) as Texture;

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
			
			// Uses the same width test as the folder choice, so the sizes match the loaded
			// textures.
			if (Screen.width > 480)
			{
				ICON_X = 8;
				ICON_Y = 100;
				TIMEBAR_X = 200;
				TIMEBAR_Y = 180;
				TIMEBAR_CONT_MIN_X = 28;
				TIMEBAR_CONT_MAX_X = 450;
				TIMEBAR_CONT_MIN_Y = 60;
				HIGHSCORE_Y = 120;
				SCORE_Y = 160;
				MSG_POS_Y = 280;
			}
		}
	}

    // For updating positions
	private void OnGUI()
	{
		// Fonts follow the screen width here, the same test as the texture folder.
		GUISkin fonts = Screen.width > 480 ? fontsRD : fontsLD;
		
		// A lower depth draws this GUI on top of OnGUI output from scripts with a higher depth.
		GUI.depth = -10;

		// Updates movement
		if (_state == State.OPENING)
		{
			// Time is added only on Repaint because OnGUI runs for several events per frame; this
			// keeps the slide to openTime seconds.
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			// Lerp clamps its fraction, so the panel stops exactly centred: with Screen.height 480
			// and a 300-high panel it moves from -300 to 240 - 150 = 90.
			msgY = Mathf.Lerp(-texPanel.height, ((Screen.height >> 1) - (texPanel.height >> 1)), _accumTime / openTime);

			if (_accumTime >= openTime)
			{
				_accumTime = 0.0f;
				_state = State.OPENED;
			}
		}
		// Closing movement
		else if (_state == State.CLOSING || _state == State.CANCEL || _state == State.NEXT)
		{
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			msgY = Mathf.Lerp(((Screen.height >> 1) - (texPanel.height >> 1)), -(texPanel.height), _accumTime / openTime);

			if (_accumTime >= openTime)
			{
				// Disabling stops later OnGUI calls, though this call still draws the panel; the
				// CLOSING state slides out but runs no callback here.
				enabled = false;

				if (_state == State.CANCEL)
				{
					onCancel();
					// The state becomes CLOSED only after the callback returns.
					_state = State.CLOSED;
				}
				else if (_state == State.NEXT)
				{
					onNext();
					_state = State.CLOSED;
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
		GUI.Label(new Rect(msgX + ICON_X + 22, msgY + ICON_Y + texRoomTypeIcon[roomTypeNum].height, texRoomTypeIcon[roomTypeNum].width, 24), roomNum.ToString(), fonts.GetStyle("roomNum"));

		//draws time
		drawBar(msgX + TIMEBAR_X, msgY + TIMEBAR_Y);

		StringUtil.DrawLabel(new Rect(msgX + TIMEBAR_X + 8, msgY + HIGHSCORE_Y, 100, 24), StringConsts.PERSONAL_HIGHSCORE, fonts.GetStyle("highscoreLabel"));
		// Shows the current time left rather than a stored score.
		GUI.Label(new Rect(msgX - 10, msgY + HIGHSCORE_Y, texPanel.width, 24), GameState.GetTimeLeft().ToString(), fonts.GetStyle("highscorePoints"));
		int offset = ConfigParams.ScreenIsIPhone4() ? 24 : 12;
		StringUtil.DrawLabel(new Rect(msgX + TIMEBAR_X + offset, msgY + MSG_POS_Y, 200, 24), medalMessageSC, fonts.GetStyle("roomStatMessage"));
		
		// Draws buttons
		float buttonH = texPanel.height * 0.2f;
		// There are two buttons, each half the panel width minus 20: Back sits 8 pixels in from
		// the left edge, and Play 8 pixels in from the panel's right edge.
		float buttonW = (texPanel.width / 2.0f) - 20.0f;

		if (GUI.Button(new Rect(msgX + 8.0f, msgY + texPanel.height - buttonH - 8.0f, buttonW, buttonH), string.Empty))
		{
			SoundManager.PlaySound(buttonClickSoundId);
			_state = State.CANCEL;
		}

		// Label offset inside each button, as a fraction of the button's height.
		float labelH = (ConfigParams.ScreenIsIPhone4()) ? 0.2f : 0.15f;
		StringUtil.DrawLabel(new Rect(msgX + 8.0f, msgY + texPanel.height - buttonH + (buttonH * labelH), buttonW, 24), StringConsts.MENU_BACK, fonts.GetStyle("buttonLabel"));

		// Right edge of the centred panel, used to align the Play button.
		float rightLimit = (Screen.width >> 1) + (texPanel.width >> 1);
		if (GUI.Button(new Rect(rightLimit - buttonW - 8.0f, msgY + texPanel.height - buttonH - 8.0f, buttonW, buttonH), string.Empty))
		{
			SoundManager.PlaySound(buttonClickSoundId);
			_state = State.NEXT;
		}

		StringUtil.DrawLabel(new Rect(msgX + buttonW + 24, msgY + texPanel.height - buttonH + (buttonH * labelH), buttonW, 24), StringConsts.MENU_PLAY_BUTTON, fonts.GetStyle("buttonLabel"));
	}

	private void drawBar(float x, float y)
	{
		int left = 7;
		int top = 5;

		// iPhone 4 screens double the mark insets.
		if (ConfigParams.ScreenIsIPhone4())
		{
			left = 14;
			top = 10;
		}

//draw bar
		GUI.DrawTexture(new Rect(x, y, texTimeBar.width, texTimeBar.height), texTimeBar);

//Draw content
		float percent = Mathf.Clamp((float)GameState.GetTimeLeft()/(float)startScore, 0.0f, 1.0f);
		
		// The fill is the time left divided by startScore, clamped to 0..1: 30 left of 60 on a
		// small screen fills 211 * 0.5 = 105.5 pixels. The silver and gold marks use their
		// thresholds over the same startScore.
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
	/// Can be called before Start because it loads the textures itself. It stores the callbacks and
	/// thresholds, picks the medal and message, and restarts the opening slide.
	/// </summary>
	public void Show(int roomTypeNum, int startScore, int silverScore, int goldScore, OnMsgBoxRoomStatsEvent onClose, OnMsgBoxRoomStatsEvent onCancel)
	{
		loadTextures();

		this._onClose = onClose;
		this._onCancel = onCancel;

		this.startScore = startScore;
		this.silverScore = silverScore;
		this.goldScore = goldScore;

		if (roomTypeNum < texRoomTypeIcon.Length)
			this.roomTypeNum = roomTypeNum;
		else 
			this.roomTypeNum = 0;
		
		// The medal goes by time left: zero gives no medal and the not-won message, otherwise gold
		// at or above goldScore, silver at or above silverScore, else bronze. With silver 20 and
		// gold 40, 40 left gives gold.
		int time = GameState.GetTimeLeft();

		// Not won
		if (time == 0)
		{
			medalMessageSC = StringConsts.ROOM_NOT_WON;
			showMedal = -1;
		}
		// Gold Medal
		else if (time >= goldScore)
		{
			medalMessageSC = StringConsts.ROOM_GOLD;
			showMedal = MEDAL_GOLD;
		}
		// Silver Medal
		else if (time >= silverScore)
		{
			medalMessageSC = StringConsts.ROOM_SILVER;
			showMedal = MEDAL_SILVER;
		}
		else
		{
			medalMessageSC = StringConsts.ROOM_BRONZE;
			showMedal = MEDAL_BRONZE;
		}

		_state = State.OPENING;
		_accumTime = 0.0f;
		enabled = true;
	}
	
	/// <summary>
	/// Does nothing; the box closes only through its buttons.
	/// </summary>
	public void Hide()
	{
		
	}	

	private void onCancel()
	{
		// Disables the component before invoking the cancel callback.
		enabled = false;
		_onCancel();
	}

	private void onNext()
	{
		_onClose();
	}


	/// <summary>
	/// Slide phase: CANCEL and NEXT slide out and decide which callback runs, and CLOSED marks a
	/// finished box.
	/// </summary>
	private enum State
	{
		OPENING,
		OPENED,
		COUNTING,
		CLOSING,
		CANCEL,
		NEXT,
		CLOSED
	}
}
