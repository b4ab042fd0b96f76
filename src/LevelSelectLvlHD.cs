/*
 * Draws and runs the room-selection screen for one level of a world: a backdrop, a grid of room
 * icons in rows of five, the level icon, an optional score line and a back button. EnableForLevel
 * stores the world and level and enables the component, and OnEnable then builds the icons from
 * GameState, so both numbers must be set before the component becomes enabled. Clicking a room
 * writes its indices into NowPlaying and then either opens a stats box in timed puzzle mode or
 * fades the music out. onMusicFade then shows the loading overlay and loads the room. After a
 * first-time room win, OnGUI makes the next room's icon blink before normal drawing resumes.
 */
using UnityEngine;

public class LevelSelectLvlHD : MonoBehaviour
{
    private const int BACK_BUTTON_WIDTH = 178;
    private const int BACK_BUTTON_HEIGHT = 47;

    public Texture backdrop;

    public GUISkin gs;

    /// <summary>
    /// Rebuilt in OnEnable as the top-left cell of the room grid, sized to texRoom[0].
    /// </summary>
    public Rect rectTop;
    public Texture frame;
    public Texture botFrame;
    /// <summary>
    /// Indexed by _levelNum, as are texRoom, texRoomSel and texRoomDis.
    /// </summary>
    public Texture[] texLevelIcon;
    public Texture[] texRoom;
    public Texture[] texRoomSel;
    public Texture[] texRoomDis;
    /// <summary>
    /// getCurMedal picks index 2 for a time left at or above the gold score, index 1 at or above
    /// silver, and index 0 otherwise.
    /// </summary>
    public Texture[] texMedal;
    public Texture locker;
    public Texture texShadowBox;

    public Rect rectScore;

    /// <summary>
    /// Set by EnableForLevel and read by OnEnable, so it must be assigned before the component is
    /// enabled.
    /// </summary>
    private int _worldNum;
    private int _levelNum;
    /// <summary>
    /// While set, OnGUI draws _msgBox and Update stops passing updates to the room icons.
    /// </summary>
    private bool _showingMsg;
    private MsgBox _msgBox;
    /// <summary>
    /// Set by onMusicFade; OnGUI then draws the loading overlay on top of everything, and Update
    /// stops updating the icons.
    /// </summary>
    private bool _isLoading;

    private bool _gotNewRoom;
    private float _accumTime;
    private int _roomUnlocked;
    private int _prevRoom;

    private BackButton backButton;
    private RoomIcon[] roomIcons;
    /// <summary>
    /// Counts finished show/hide cycles of the blinking icon during ANIM_NEW_LEVEL.
    /// </summary>
    private int blinkCounter;


    // Automaton
    private enum State
    {
        NORMAL,
        ANIM_NEW_LEVEL
    }
    private State _state;



    /// <summary>
    /// Sum of stored time left over all rooms of the level, computed once in OnEnable.
    /// </summary>
    private int levelScore;

    private BuyButton buyButton;
    /// <summary>
    /// Copied from the demo buy button each OnGUI; while true, room icons are drawn with false
    /// instead of true.
    /// </summary>
    private bool isShowingMsgBox;



    // Use this for initialization
    void Start()
    {
        isShowingMsgBox = false;

        // The buy button is looked up only in demo builds, and OnGUI checks it for null before
        // use.
        if (ConfigParams.DEMOVERSION)
        {
            buyButton = gameObject.GetComponent<BuyButton>();
        }
    }

    void OnEnable()
    {
        _showingMsg = false;
        _msgBox = gameObject.GetComponent(typeof(MsgBox)) as MsgBox;
        _isLoading = false;

        _gotNewRoom = false;

        // gs is static on BackButton, so it is shared by every back button and has to be set
        // before constructing one.
        BackButton.gs = this.gs;
        backButton = new BackButton(new OnMenuItemClick(onBackClicked));

        // The room count comes from _worldNum, so every level of a world gets the same number of
        // slots.
        int roomsPerLvl = GameState.GetRoomsPerLevel(_worldNum);

        // One slot per room of the level; Update, OnGUI and Reload go over these slots.
        roomIcons = new RoomIcon[roomsPerLvl];

        Rect rect;

        rectTop = new Rect();
        rectTop.width = texRoom[0].width;
        rectTop.height = texRoom[0].height;

        // Centres a grid five icons wide with four 12 px gaps (48 px). For example, with a 1024 px
        // screen and 160 px icons: 512 - (800 + 48) / 2 = 88.
        rectTop.x = (Screen.width >> 1) -
              (rectTop.width * 5 + 48) / 2;

        // Centres two rows with a 25 px gap between them, then moves the block up by 8% of the
        // screen height.
        rectTop.y = (Screen.height >> 1) -
            (rectTop.height * 2 + 25) / 2 - Screen.height * 0.08f;

        for (int roomNum = 0; roomNum < roomsPerLvl; roomNum++)
        {
            // Rooms 0 to 4 fill the top row. Later rooms reuse the same columns one row lower, so
            // room 7 sits in column 2 of the second row.
            if (roomNum < 5)
            {
                rect = new Rect(rectTop.x + roomNum * (rectTop.width + 12),
                        rectTop.y,
                        rectTop.width,
                        rectTop.height);
            }
            else
            {
                rect = new Rect(rectTop.x + (roomNum - 5) * (rectTop.width + 12),
                        rectTop.y + rectTop.height + 25,
                        rectTop.width,
                        rectTop.height);
            }

            // getCurMedal also overwrites NowPlaying's world, level and room with this room's
            // values.
            Texture curMedal = getCurMedal(roomNum);
            // The unlock check reads NowPlaying.worldNum, which getCurMedal has just set to
            // _worldNum.
            roomIcons[roomNum] =
                new RoomIcon(roomNum, rect, texRoom[_levelNum], texRoomSel[_levelNum], texRoomDis[_levelNum], gs,
                        curMedal, new OnRoomClick(onRoomClicked), GameState.IsRoomUnLocked(NowPlaying.worldNum, _levelNum, roomNum));
        }

        // Only a first-time room win starts the blink animation; every other event draws all icons
        // normally.
        if (GameState.LastEvent == GameEvent.WON_A_ROOM_FOR_FIRST_TIME)
        {
            _accumTime = 0.0f;
            blinkCounter = 0;
            _state = State.ANIM_NEW_LEVEL;
        }
        else
        {
            _state = State.NORMAL;
        }

        levelScore = 0;
        // Level score is the sum of time left over the level's rooms, queried with
        // NowPlaying.worldNum rather than _worldNum.
        for (int roomNum = 0; roomNum < roomsPerLvl; ++roomNum)
        {
            // When the level has at least one room, the icon loop has already set
            // NowPlaying.worldNum to _worldNum, so both values agree here.
            levelScore +=
                GameState.GetTimeLeft(NowPlaying.worldNum, _levelNum, roomNum);
        }
    }

    /// <summary>
    /// Items are drawn back to front, so the message box and then the loading overlay end up on top
    /// of everything else.
    /// </summary>
    void OnGUI()
    {
        // Draw background
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backdrop, ScaleMode.StretchToFill);

        // Draw frame
        GUI.DrawTexture(new Rect(0, 0, frame.width, frame.height), frame, ScaleMode.StretchToFill);

        // Draw botFrame
        GUI.DrawTexture(new Rect(0, Screen.height - botFrame.height, botFrame.width,
                    botFrame.height), botFrame, ScaleMode.StretchToFill);


        // Draw "LEVEL SELECT"
        StringUtil.DrawLabel(new Rect(4, 12, Screen.width, Screen.height * 0.05f),
                StringConsts.MENU_LEVELSELECT,
                gs.GetStyle("mainMenuLabelBigHD"), gs.GetStyle("mainMenuLabelBigHDBkg"));

        // Draw back button
        backButton.Draw();


        // Draw room icons
        if (_state == State.ANIM_NEW_LEVEL)
        {
            // OnGUI runs for several events per frame, so time is added only on Repaint to keep
            // the blink at real-time speed.
            if (Event.current.type == EventType.Repaint)
                _accumTime += Time.deltaTime;

            for (int roomNum = 0; roomNum < roomIcons.Length; roomNum++)
            {
                // The room after the one just won is the newly unlocked room, and it is the only
                // one that blinks.
                if (roomNum == GameState.LastEventRoom + 1)
                {
                    // Each cycle lasts 0.5 s: the icon is drawn for the first 0.25 s and hidden
                    // for the rest. At 0.5 s the timer resets, the counter goes up and the unlock
                    // sound plays.
                    if (_accumTime <= 0.25f)
                    {
                        roomIcons[roomNum].Draw(!isShowingMsgBox);
                    }
                    else if (_accumTime >= 0.50f)
                    {
                        _accumTime = 0.0f;
                        blinkCounter++;
                        SoundManager.PlaySound((int)sndType.SND_MENU_UNLOCK);
                    }
                    // The check passes after the fourth reset, so the icon blinks four times
                    // (about 2 s) before normal drawing resumes.
                    if (blinkCounter > 3)
                    {
                        _state = State.NORMAL;
                    }
                }
                else
                {
                    roomIcons[roomNum].Draw(!isShowingMsgBox);
                }
            }
        }
        else
        {
            for (int roomNum = 0; roomNum < roomIcons.Length; roomNum++)
            {
                roomIcons[roomNum].Draw(!isShowingMsgBox);
            }
        }

        // Draw level icon
        float iconWidth = texLevelIcon[_levelNum].width;
        float iconHeight = texLevelIcon[_levelNum].height;

        GUI.DrawTexture(new Rect(
                    Screen.width - iconWidth,
                    Screen.height - iconHeight,
                    texLevelIcon[_levelNum].width,
                    texLevelIcon[_levelNum].height), texLevelIcon[_levelNum]);

        // Draw stats
        if (GameMode.PuzzleTimed)
        {
            // Uses the same formula as rectTop.x so the score line lines up with the left edge of
            // the room grid.
            float gridLeft =
              (Screen.width >> 1) - (texRoom[0].width * 5 + 48f) / 2f;

            // The strip and labels use fixed pixel positions starting at y = 528; they do not
            // scale with the screen.
            GUI.DrawTexture(new Rect(0, 528, Screen.width, 40), texShadowBox);

            // For "ko", the localized label and the number are drawn separately, with the number
            // shifted about 140 px right. Other languages format the score into the localized
            // string. In both cases a background copy is drawn 2 px up and left first.
            if (ConfigParams.language == "ko")
            {
                StringUtil.DrawLabel(new Rect(gridLeft, 534, 600, 32),
                    StringConsts.LOCALSCORE,
                    gs.GetStyle("lbScore"),
                    gs.GetStyle("lbScoreBkg"));
                
                GUI.Label(new Rect(gridLeft + 138,  532, 600, 32),
                        levelScore.ToString(), gs.GetStyle("lbScoreBkg"));

                GUI.Label(new Rect(gridLeft + 140, 534, 600, 32),
                        levelScore.ToString(), gs.GetStyle("lbScore"));
            }
            else
            {
                GUI.Label(new Rect(gridLeft - 2, 532, 600, 32),
                        string.Format(Strings.Get(StringConsts.LOCALSCORE), 
                            levelScore),
                        gs.GetStyle("lbScoreBkg"));
                
                GUI.Label(new Rect(gridLeft, 534, 600, 32),
                        string.Format(Strings.Get(StringConsts.LOCALSCORE), 
                            levelScore),
                        gs.GetStyle("lbScore"));
            }
        }

        // DEMO 
        if (ConfigParams.DEMOVERSION && buyButton != null)
        {
            buyButton.Draw2();
            // Read after drawing the buy button, so the icons use this value on the next OnGUI
            // pass.
            isShowingMsgBox = buyButton.IsShowingMsgBox();
        }
		
        // Draw MsgBox
        if (_showingMsg)
        {
            _msgBox.Draw();
        }

        if (_isLoading)
        {
            drawLoadingScreen();
        }
    }

    void Update()
    {
        if (!_showingMsg && !_isLoading)
        {
            // Room icons receive no Update calls on iPhone.
            if (Application.platform != 
                RuntimePlatform.IPhonePlayer)
            {
                for (int roomNum = 0; roomNum < roomIcons.Length; roomNum++)
                {
                    roomIcons[roomNum].Update(); 
                }
            }

        }
    }

    // Interface
    public void EnableForLevel(int worldNum, int levelNum)
    {
        _worldNum = worldNum;
        _levelNum = levelNum;

        // Turning enabled from false to true makes Unity run OnEnable, which rebuilds the icons.
        // If the component is already enabled, OnEnable does not run again.
        enabled = true;
        Debug.Log(string.Format("world: {0} lvl: {1}", worldNum, levelNum));
    }

    // Private Functions
    void OnCloseMsg()
    {
        _showingMsg = false;
    }

    private void drawLoadingScreen()
    {
        // Please wait
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);

        GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30,
                    Screen.width, 60), texShadowBox);

        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) -20, 
                    Screen.width, Screen.height),
                StringConsts.MENU_LOADING,
                gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
    }

    private void onBackClicked()
    {
        // World 0 returns to the 3D level map in the same scene by re-enabling its components and
        // disabling this one. Other worlds load the main menu scene.
        if (NowPlaying.worldNum == 0)
        {
            LevelSelect3D lvlSelect =
                gameObject.GetComponent<LevelSelect3D>();
            lvlSelect.enabled = true;

            LevelSelect3DEnabler lvlSelectEnabler =
                gameObject.GetComponent<LevelSelect3DEnabler>();
            lvlSelectEnabler.ShowAll();

            CameraBasicEasing cameraEasing =
                Camera.mainCamera.GetComponent<CameraBasicEasing>();
            // The camera easing component is optional on the main camera.
            if (cameraEasing != null)
                cameraEasing.enabled = true;

            enabled = false;
        }
        else
        {
            Application.LoadLevel(ConfigParams.SceneMainMenu);
        }
    }

    private void performAnimNewRoom(int prevRoom, int roomUnlocked)
    {
        _gotNewRoom = true;
        _accumTime = 0.0f;
        _prevRoom = prevRoom;
        _roomUnlocked = roomUnlocked;
    }

    private void onRoomClicked(int roomIdx)
    {
        // NowPlaying is filled in before branching, so onMusicFade later loads this exact room.
        NowPlaying.worldNum = _worldNum;
        NowPlaying.levelNum = _levelNum;
        NowPlaying.roomNum = roomIdx;

        if(GameMode.PuzzleTimed)
        {
            // The very first room of the game skips the stats box and goes straight to the music
            // fade.
            if (NowPlaying.worldNum == 0 && 
                    NowPlaying.levelNum == 0 && 
                    NowPlaying.roomNum == 0)
            {
                SoundManager.FadeOutMusic(1f, 
                        new SoundManagerCallback (onMusicFade));
            }
            else
            {
                string roomName = GameState.GetRoomName(NowPlaying.worldNum, 
                                                        NowPlaying.levelNum, 
                                                        NowPlaying.roomNum);
                LevelScoreInfo scoreInfo = 
                    LevelScoreInfoDic.GetLevelScoreInfo(roomName);


                _showingMsg = true;
                MsgBoxRoomStats msgBoxStats = GameObject.Find("MsgBoxStats").GetComponent<MsgBoxRoomStats>();
                // Chooses the level number passed to the stats box: world 0 uses its own level
                // number, world 1 uses 4, world 2 uses 5, and any other world uses 0.
                int statsLevelNum = 0;
                if (NowPlaying.worldNum == 0)
                {
                    statsLevelNum = NowPlaying.levelNum;
                }
                else if (NowPlaying.worldNum == 1)
                {
                    statsLevelNum = 4;
                }
                else if (NowPlaying.worldNum == 2)
                {
                    statsLevelNum = 5;
                }
                // Ok fades the music and then loads the room; Cancel only closes the box.
                msgBoxStats.Show(statsLevelNum, 
                            scoreInfo.StartScore, 
                            scoreInfo.SilverScore, 
                            scoreInfo.GoldScore, 
                            new OnMsgBoxRoomStatsEvent(onMsgBoxOk), 
                            new OnMsgBoxRoomStatsEvent(onMsgBoxCancel));
            }
        }
        else
        {
            SoundManager.FadeOutMusic(1f, 
                    new SoundManagerCallback (onMusicFade));
        }
    }

    private Texture getCurMedal(int roomIdx)
    {
        // Points NowPlaying at the room so the parameterless GetTimeLeft call below refers to it.
        // As a side effect, NowPlaying still holds this room when the method returns.
        NowPlaying.worldNum = _worldNum;
        NowPlaying.levelNum = _levelNum;
        NowPlaying.roomNum = roomIdx;

        string roomName = GameState.GetRoomName(NowPlaying.worldNum, 
                NowPlaying.levelNum, NowPlaying.roomNum);

        LevelScoreInfo scoreInfo = LevelScoreInfoDic.GetLevelScoreInfo(roomName);

        int timeleft = GameState.GetTimeLeft();
        // A room with no start score, or with no time left recorded, shows no medal.
        if (scoreInfo.StartScore == 0 || timeleft == 0)
        {
            return null;
        }
        else
        {
            // For example, with gold 60 and silver 30: a time left of 70 gives texMedal[2], 45
            // gives texMedal[1], and 10 gives texMedal[0].
            if (timeleft >= scoreInfo.GoldScore)
            {
                return texMedal[2];
            }

            if (timeleft >= scoreInfo.SilverScore)
            {
                return texMedal[1];
            }

            return texMedal[0];
        }
    }

    private void onMsgBoxOk()
    {
        _showingMsg = false;

        SoundManager.FadeOutMusic(1f, 
                new SoundManagerCallback (onMusicFade));
    }

    /// <summary>
    /// Runs as the fade-out callback and loads the room whose indices were stored in NowPlaying by
    /// onRoomClicked.
    /// </summary>
    private void onMusicFade()
    {
        _isLoading = true;

        GameManager.GoToLevel(
                GameState.GetRoomName(NowPlaying.worldNum, 
                    NowPlaying.levelNum, 
                    NowPlaying.roomNum));
    }

    private void onMsgBoxCancel()
    {
        _showingMsg = false;
    }


    public void Reload()
    {
        // Does nothing until OnEnable has built the icons.
        if (roomIcons == null)
        {
            return;
        }

        for (int roomNum = 0; roomNum < roomIcons.Length; roomNum++)
        {
            // Refreshes only each icon's enabled flag from GameState; positions and medals stay as
            // OnEnable left them.
            roomIcons[roomNum].Enabled = GameState.IsRoomUnLocked(_worldNum, _levelNum, roomNum);
        }
    }
}
