/*
 * Shows the room picker for one level. It stays idle until EnableForLevel stores the world and
 * level and enables it. OnEnable then builds one RoomIcon per room, laid out in rows of five, with
 * each lock flag read from GameState. OnGUI draws the backdrop, title, back button, icons, level
 * icon and overlays; after a first-time room win it blinks the next room's icon. A room click
 * records the choice in NowPlaying and loads that room, and Reload refreshes the lock flags.
 */
using UnityEngine;
 
public class LevelSelectLvl : MonoBehaviour 
{
	const float LVL_ICON_X = 312f;
	const float LVL_ICON_Y = 213f;
	const int BACK_BUTTON_WIDTH = 178;
	const int BACK_BUTTON_HEIGHT = 47;
	
	public Texture backdrop;
	public GUISkin gs;
	public Rect rectTop;
	public Texture frame;
	
	public Texture[] texLevelIcon;
	public Texture[] texRoom;
	public Texture[] texRoomSel;	
	public Texture[] texRoomDis;
	public Texture[] texMedal;
	public Texture locker;
	public Texture texShadowBox;
	
	public float  x = 0.0F, y = 0.0F; 
	
	int _worldNum, _levelNum;
    bool _showingMsg;
    MsgBox _msgBox;
	bool _isLoading;
	bool _gotNewRoom;
	float _accumTime;
	int _roomUnlocked;
	int _prevRoom;
	
	BackButton backButton;
	RoomIcon[] roomIcons;
	
	int blinkCounter = 0;
	
	State _state;
	enum State{ NORMAL, ANIM_NEW_LEVEL };
	
    void Start() 
	{
	}
	
	
	void OnEnable()
	{
        // Reset on each enable, so any inspector value of rectTop is replaced; each cell is 64 px
        // wide with a 12 px gap.
        rectTop = new Rect( 56, 70, 64, 64);

        _showingMsg = false;
        _msgBox = gameObject.GetComponent(typeof(MsgBox)) as MsgBox;
		_isLoading = false;
		_gotNewRoom = false;
		
		BackButton.gs = gs;
		backButton = new BackButton(new OnMenuItemClick(onBackClicked));
		
		// One slot per room of the level; the drawing loops and Reload go over these slots.
		int roomsPerLevel = GameState.GetRoomsPerLevel(_worldNum);
		roomIcons = new RoomIcon[roomsPerLevel];
		for (int i = 0; i < roomsPerLevel; i++)
        {
			Rect rect;
			if(i < 5)
			{
            	// Five icons per row: room 2 sits at x = 56 + 2 × 76 = 208, y = 70, and room 7 at
            	// the same x with y = 160.
            	rect = new Rect(rectTop.x + i * (rectTop.width + 12), rectTop.y, rectTop.width, rectTop.height);
			}
			else
			{
            	rect = new Rect(rectTop.x + (i-5) * (rectTop.width + 12), rectTop.y+90, rectTop.width, rectTop.height);
			}
		
       		// Textures are picked by level, every icon uses texMedal[0], and the lock flag comes
       		// from GameState.
       		roomIcons[i] = new RoomIcon(i, rect, texRoom[_levelNum], texRoomSel[_levelNum],
				texRoomDis[_levelNum], gs, texMedal[0], new OnRoomClick(onRoomClicked), GameState.IsRoomUnLocked(_worldNum, _levelNum, i));   					
        }
		
		// LastEvent is read on each enable, and blinkCounter is reset so the new-room blink starts
		// from zero.
		if(GameState.LastEvent == GameEvent.WON_A_ROOM_FOR_FIRST_TIME)
		{
			_accumTime = 0;
			blinkCounter = 0;
			_state = State.ANIM_NEW_LEVEL;
		}
		else
		{
			_state = State.NORMAL;
		}
	}
	
    void OnGUI() 
	{		
		GUI.DrawTexture(new Rect(0, 0, backdrop.width, backdrop.height), backdrop,  ScaleMode.StretchToFill);
        GUI.DrawTexture(new Rect(0, 0, frame.width, frame.height), frame,  ScaleMode.StretchToFill);
        GUI.Label(new Rect(4, 0, Screen.width, 40), Strings.Get(StringConsts.MENU_LEVELSELECT), gs.GetStyle("mainMenuLabelBigRedBkg"));
		GUI.Label(new Rect(6, 2, Screen.width, 40), Strings.Get(StringConsts.MENU_LEVELSELECT), gs.GetStyle("mainMenuLabelBigRed"));
        
		backButton.Draw();
		
		if(_state == State.ANIM_NEW_LEVEL)
		{
			// Timing lives in OnGUI, which runs for the layout and the repaint event each frame, so
			// deltaTime is added in the repaint pass only.
			if(Event.current.type == EventType.Repaint)
				_accumTime += Time.deltaTime;
			for (int i = 0; i < roomIcons.Length; i++)
	        {
				// The room after LastEventRoom shows only in the first 0.25 s of each 0.5 s cycle.
				// Each cycle end plays the unlock sound and bumps blinkCounter, and the fourth
				// bump returns the state to NORMAL, about two seconds in all; e.g. LastEventRoom 2
				// makes room 3 blink.
				if(i == (GameState.LastEventRoom+1))
				{
					if(_accumTime <= 0.25F)
					{
						roomIcons[i].Draw(true);
					}
					else if(_accumTime >= 0.5F)
					{
						_accumTime = 0F;
						blinkCounter++;	
						SoundManager.PlaySound((int)sndType.SND_MENU_UNLOCK);
					}
					if(blinkCounter>3)
					{
						_state = State.NORMAL;
					}
				}
				else
				{
					roomIcons[i].Draw(true);
				}
	        }	
			
		}
		else
		{
			for (int i = 0; i < roomIcons.Length; i++)
	        {
				roomIcons[i].Draw(true);
	        }
		}
		GUI.DrawTexture(new Rect(LVL_ICON_X, LVL_ICON_Y, texLevelIcon[_levelNum].width, texLevelIcon[_levelNum].height), texLevelIcon[_levelNum]);
		
		if(_showingMsg)
		{
			 _msgBox.Draw();
		}

        if (_isLoading)
		{
			drawLoadingScreen();
		}
    }
	
	public void EnableForLevel(int worldNum, int levelNum)
	{
		// The fields are set before enabled = true because enabling fires OnEnable, which reads
		// them to build the room icons.
		_worldNum = worldNum;
		_levelNum = levelNum;
		enabled = true;
	}
	
	//*** MESSAGE ***
    void OnCloseMsg()
	{
		_showingMsg = false;
	}
	  
    //*** LOADING ***
    void drawLoadingScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
        GUI.DrawTexture(new Rect(0, (Screen.height >> 1)-30, Screen.width, 60), texShadowBox);

        GUI.Label(new Rect(1, (Screen.height >> 1) - 11, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelBkg"));
        GUI.Label(new Rect(0, (Screen.height >> 1) - 10, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelRed"));
    }
	
	//*** CALLBACKS ***
	void onBackClicked()
	{
		// World 0 returns to the LevelSelect component on this GameObject, world 1 loads the main
		// menu, and any other world does nothing.
		if(_worldNum == 0)
		{			
			LevelSelect ls = gameObject.GetComponent(typeof(LevelSelect)) as LevelSelect;
			ls.enabled = true;
			enabled = false;
		}
		else if(_worldNum == 1)
		{
			Application.LoadLevel(ConfigParams.SceneMainMenu);
		}
	}
	void performAnimNewRoom(int prevRoom, int roomUnlocked)
	{
		_gotNewRoom = true;
		_accumTime = 0;
		_prevRoom = prevRoom;
		_roomUnlocked = roomUnlocked;
	}
	void onRoomClicked(int roomIdx)
	{
		// Records the chosen world, level and room; _isLoading makes OnGUI draw the loading
		// overlay from its next pass.
		NowPlaying.worldNum = _worldNum;
		NowPlaying.levelNum = _levelNum;
		NowPlaying.roomNum = roomIdx;
        _isLoading = true;
        GameManager.GoToLevel(GameState.GetRoomName(_worldNum, _levelNum, roomIdx));
	}
	
	public void Reload()
	{
		// Before the first OnEnable there are no icons to refresh; after it, only each icon's
		// Enabled flag is updated, not its layout.
		if(roomIcons == null)
		{
			return;
		}		
		for (int i = 0; i < roomIcons.Length; i++)
        {            
			roomIcons[i].Enabled = GameState.IsRoomUnLocked(_worldNum, _levelNum, i);
        }

	}
}
