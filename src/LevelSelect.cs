/*
 * Runs the 2D area selection screen, where four LevelIcon objects are drawn over a backdrop and
 * their callbacks decide what happens next. Start builds the icons, locks areas 1 to 3 according
 * to GameState, and sets up the back button, the message box and a shine sprite. OnGUI draws
 * according to _state, and Update grows the intro bars, animates the shine and starts the level
 * load when the pointer is released. Picking the area whose index equals blinkLevelNum opens its
 * intro screen; any other enabled area hands control to the LevelSelectLvl component and disables
 * this one. Clicking a locked area opens a message box, and icon clicks stay blocked until it
 * closes.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour
{
    public Texture backdrop;

    public Texture texW1;
    public Texture texW2;
    public Texture texW3;
    public Texture texW4;

    public Texture texW1Sel;
    public Texture texW2Sel;
    public Texture texW3Sel;
    public Texture texW4Sel;

    public Texture[] texLvlIntro;

    public Texture locker;

    public GUISkin gs;

    private Rect rectW1;
    private Rect rectW2;
    private Rect rectW3;
    private Rect rectW4;

    private Rect rectLockerW2;
    private Rect rectLockerW3;
    private Rect rectLockerW4;

    public Texture texShadowBox;

    private const int BACK_BUTTON_WIDTH = 64;
    private const int BACK_BUTTON_HEIGHT = 64;

     /// <summary>
     /// NORMAL shows the icons, ANIM_NEW_LEVEL adds the shine over the area at blinkLevelNum, and
     /// LVL_INTRO shows that area's intro art until a tap loads its first room.
     /// </summary>
     enum State { NORMAL, ANIM_NEW_LEVEL, LVL_INTRO }

    private State _state = State.NORMAL;
    /// <summary>
    /// Seconds spent in the current state, reset each time LVL_INTRO or ANIM_NEW_LEVEL is entered.
    /// </summary>
    float accumTime = 0f;
    /// <summary>
    /// True while the message box is up; every icon is drawn with canClick false meanwhile.
    /// </summary>
    bool _showingMsg;
    MsgBox _msgBox;
    bool _isLoading;

    BackButton backButton;
    LevelIcon lvl1;
    LevelIcon lvl2;
    LevelIcon lvl3;
    LevelIcon lvl4;
    /// <summary>
    /// Finished blink cycles in drawLevelNew; the blink ends once this passes 3.
    /// </summary>
    int blinkCounter = 0;
    /// <summary>
    /// Index 0 to 3 of the area being highlighted and introduced. At -1 it matches no area, so
    /// every icon callback goes to room selection.
    /// </summary>
    int blinkLevelNum = -1;
    GUISprite shine;

    /// <summary>
    /// Height in pixels of the intro's top and bottom black bars, from 0 to 55.
    /// </summary>
    int introBarsYPos = 0;

    void Start()
    {
        // Icon positions are fixed screen pixels and sizes come from each texture, so the textures
        // must be assigned before Start runs.
        this.rectW1 = new Rect(10f, 97f, this.texW1.width, this.texW1.height);
        this.rectW2 = new Rect(109f, 203f, this.texW2.width, this.texW2.height);
        this.rectW3 = new Rect(248f, 36f, this.texW3.width, this.texW3.height);
        this.rectW4 = new Rect(246f, 187f, this.texW4.width, this.texW4.height);

        this.rectLockerW2 = new Rect(140f, 240f, this.locker.width, this.locker.height);
        this.rectLockerW3 = new Rect(280f, 80f, this.locker.width, this.locker.height);
        this.rectLockerW4 = new Rect(282f, 230f, this.locker.width, this.locker.height);

        // The first area is always enabled, so it gets no lock rectangle and no disabled callback.
        // Its click area starts at the icon corner and is BACK_BUTTON_WIDTH * 2 = 128 pixels wide
        // and as tall as the texture, so it can differ from the drawn icon.
        this.lvl1 = new LevelIcon(rectW1, this.texW1, this.texW1Sel, null, gs, new Rect(0, 0, 0, 0), locker, new Rect(rectW1.x, rectW1.y, BACK_BUTTON_WIDTH * 2, rectW1.height), new OnMenuItemClick(this.onLevel1Selected), null, true);
        // Areas 1 to 3 start locked or unlocked from GameState.IsLevelEnabled(0, n) and share
        // onLevelDisSelected for clicks while locked. Their click rectangles are sized by hand,
        // here 128 by 120 pixels starting 10 pixels below the icon's top.
        this.lvl2 = new LevelIcon(rectW2, this.texW2, this.texW2Sel, null, gs, rectLockerW2, locker, new Rect(rectW2.x, rectW2.y + 10, BACK_BUTTON_WIDTH * 2, 120), new OnMenuItemClick(this.onLevel2Selected), new OnMenuItemClick(this.onLevelDisSelected), GameState.IsLevelEnabled(0, 1));
        this.lvl3 = new LevelIcon(rectW3, this.texW3, this.texW3Sel, null, gs, rectLockerW3, locker, new Rect(rectW3.x, rectW3.y + 10, 140, BACK_BUTTON_WIDTH * 2), new OnMenuItemClick(this.onLevel3Selected), new OnMenuItemClick(this.onLevelDisSelected), GameState.IsLevelEnabled(0, 2));
        this.lvl4 = new LevelIcon(rectW4, this.texW4, this.texW4Sel, null, gs, rectLockerW4, locker, new Rect(rectW4.x, rectW4.y + 25, 140, 120), new OnMenuItemClick(this.onLevel4Selected), new OnMenuItemClick(this.onLevelDisSelected), GameState.IsLevelEnabled(0, 3));

        _showingMsg = false;
        this._msgBox = this.gameObject.GetComponent(typeof(MsgBox)) as MsgBox;
        this._isLoading = false;

        // Strings are loaded once for the configured language; every label below reads them
        // through Strings.Get.
        if (!Strings.IsLoaded())
        {
            Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
        }

        BackButton.gs = this.gs;

        this.backButton = new BackButton(new OnMenuItemClick(this.onBackClicked));

        GUISpriteManager sgm = this.GetComponent(typeof(GUISpriteManager)) as GUISpriteManager;
        sgm.enabled = true;

        // One shine sprite serves every highlighted area: it starts playing here and is moved
        // before each draw in ANIM_NEW_LEVEL.
        shine = new GUISprite();
        shine.sprMgm = sgm;
        shine.x = 100;
        shine.y = 100;
        shine.Play(true);
    }

    void OnGUI()
    {
        switch (this._state)
        {
            case State.NORMAL:
                GUI.DrawTexture(new Rect(0, 0, this.backdrop.width, this.backdrop.height), this.backdrop);
                // The title is drawn twice, with the background style at (4,4) and then the main
                // style 2 pixels lower and to the right on top of it.
                GUI.Label(new Rect(4, 4, Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigRedBkg"));
                GUI.Label(new Rect(6, 6, Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigRed"));

                this.backButton.Draw();
                // Icons must be drawn on every OnGUI call, because LevelIcon advances its click
                // timers inside Draw.
                this.lvl1.Draw(!this._showingMsg);
                this.lvl2.Draw(!this._showingMsg);
                this.lvl3.Draw(!this._showingMsg);
                this.lvl4.Draw(!this._showingMsg);
                
                break;

            case State.ANIM_NEW_LEVEL:

                GUI.DrawTexture(new Rect(0, 0, this.backdrop.width, this.backdrop.height), this.backdrop);
                GUI.Label(new Rect(4, 4, Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigRedBkg"));
                GUI.Label(new Rect(6, 6, Screen.width, 40), Strings.Get(StringConsts.MENU_ASYLUMSELECT), gs.GetStyle("mainMenuLabelBigRed"));

                this.backButton.Draw();
                // Like LevelIcon, this timer only counts Repaint events, so it grows once per
                // frame.
                if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;

                if (this.blinkLevelNum == 0)
                {
                    this.lvl1.Draw(!this._showingMsg);

                    // Area 0 has no locker, so the shine uses fixed coordinates. The other areas
                    // place it 10 pixels right of and 20 pixels above their locker, which puts
                    // area 1's shine at (150, 220).
                    shine.x = 60;
                    shine.y = 70;
                    shine.Draw();
                }
                else
                {
                    this.lvl1.Draw(!this._showingMsg);
                }

                if (this.blinkLevelNum == 1)
                {
                    this.lvl2.Draw(!this._showingMsg);

                    shine.x = (int)(this.rectLockerW2.x + 10);
                    shine.y = (int)(this.rectLockerW2.y - 20);
                    shine.Draw();
                }
                else
                {
                    this.lvl2.Draw(!this._showingMsg);
                }

                if (this.blinkLevelNum == 2)
                {
                    this.lvl3.Draw(!this._showingMsg);

                    shine.x = (int)(this.rectLockerW3.x + 10);
                    shine.y = (int)(this.rectLockerW3.y - 20);
                    shine.Draw();
                }
                else
                {
                    this.lvl3.Draw(!this._showingMsg);
                }

                if (this.blinkLevelNum == 3)
                {
                    this.lvl4.Draw(!this._showingMsg);

                    shine.x = (int)(this.rectLockerW4.x + 10);
                    shine.y = (int)(this.rectLockerW4.y - 20);
                    shine.Draw();
                }
                else
                {
                    this.lvl4.Draw(!this._showingMsg);
                }

                break;

            case State.LVL_INTRO:

                // The intro art is indexed by blinkLevelNum, so it must be a valid index into
                // texLvlIntro in this state.
                GUI.DrawTexture(new Rect(0f, 0f, this.texLvlIntro[blinkLevelNum].width, this.texLvlIntro[blinkLevelNum].height), this.texLvlIntro[blinkLevelNum]);

                GUI.DrawTexture(new Rect(0f, 0f, Screen.width, introBarsYPos), this.texShadowBox);
                GUI.DrawTexture(new Rect(0f, Screen.height - introBarsYPos, Screen.width, introBarsYPos), this.texShadowBox);
                // The intro title string id is WELCOME_ASYLUM_1 plus the area index, so those
                // ids must be consecutive.
                GUI.Label(new Rect(4, 4, Screen.width, 40), Strings.Get(StringConsts.WELCOME_ASYLUM_1 + blinkLevelNum), gs.GetStyle("WelcomeTitleBkg"));
                GUI.Label(new Rect(6, 6, Screen.width, 40), Strings.Get(StringConsts.WELCOME_ASYLUM_1 + blinkLevelNum), gs.GetStyle("WelcomeTitle"));
                GUI.Label(new Rect(1, Screen.height - 39, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_TAP_TO_CONTINUE), gs.GetStyle("mainMenuLabelBkg"));
                GUI.Label(new Rect(0, Screen.height - 40, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_TAP_TO_CONTINUE), gs.GetStyle("mainMenuLabel"));

                break;
        }


        // The message box and the loading screen are drawn after the state content so they appear
        // over it.
        if (this._showingMsg)
        {
            this._msgBox.Draw();
        }

        if (this._isLoading)
        {
            this.drawLoadingScreen();
        }
    }

    void Update()
    {
        if (_state == State.LVL_INTRO )
        {
            // Update runs once per frame, so no Repaint check is needed here.
            accumTime += Time.deltaTime;

            // Mathf.Lerp clamps its factor, so the bars grow over 0.5 seconds and then stay at 55;
            // after 0.25 seconds they are 27 pixels tall.
            introBarsYPos = (int)Mathf.Lerp(0, 55, accumTime / .5f);
            // A release anywhere on the screen continues to room 0 of area blinkLevelNum.
            // _isLoading puts the loading overlay up on the next OnGUI.
            if (Input.GetMouseButtonUp(0))
            {
                SoundManager.PlaySound((int)sndType.SND_MENU_CLICK);
                NowPlaying.levelNum = blinkLevelNum;
                NowPlaying.roomNum = 0;
                _isLoading = true;
                GameManager.GoToLevel(GameState.GetRoomName(0, NowPlaying.levelNum, NowPlaying.roomNum));
            }
        }
        else if (_state == State.ANIM_NEW_LEVEL)
        {
            shine.Update();
        }
    }

    /// <summary>
    /// Makes an icon blink by drawing it only in the first 0.3 seconds of each 0.6 second cycle. At
    /// the end of each cycle the timer resets, blinkCounter rises and the unlock sound plays; after
    /// the fourth cycle, about 2.4 seconds, the state goes back to NORMAL.
    /// </summary>
    private void drawLevelNew(LevelIcon lvlIcon)
    {
        if (accumTime <= 0.3f)
        {
            lvlIcon.Draw(!this._showingMsg);
        }
        else if (accumTime >= 0.6f)
        {
            accumTime = 0;
            this.blinkCounter++;

            SoundManager.PlaySound((int)sndType.SND_MENU_UNLOCK);
        }

        if (this.blinkCounter > 3)
        {
            this._state = State.NORMAL;
        }
    }

    private void OnCloseMsg()
    {
        this._showingMsg = false;
    }

    /// <summary>
    /// Dims the whole screen, adds a second dark band 60 pixels tall around mid height and writes
    /// the two-layer loading text across it.
    /// </summary>
    private void drawLoadingScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.texShadowBox);

        GUI.DrawTexture(new Rect(0, Screen.height / 2 - 30, Screen.width, 60f), this.texShadowBox);
        GUI.Label(new Rect(1, Screen.height / 2 - 10 - 1, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelBkg"));
        GUI.Label(new Rect(0, Screen.height / 2 - 10, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), gs.GetStyle("mainMenuLabelRed"));
    }

    private void onBackClicked()
    {
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

    /// <summary>
    /// If this is the area being introduced, resets the timer for the intro bars, switches the
    /// music and enters LVL_INTRO. Otherwise it records the area in NowPlaying, lets LevelSelectLvl
    /// show its rooms and disables this component, which stops its OnGUI and Update.
    /// </summary>
    private void onLevel1Selected()
    {
        if (this.blinkLevelNum == 0)
        {
            accumTime = 0f;
            SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
            this._state = State.LVL_INTRO;
        }
        else
        {
            NowPlaying.levelNum = 0;

            LevelSelectLvl rs = this.gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
            rs.EnableForLevel(0, 0);

            this.enabled = false;
        }
    }

    /// <summary>
    /// Same as onLevel1Selected, for area 1.
    /// </summary>
    private void onLevel2Selected()
    {
        if (this.blinkLevelNum == 1)
        {
            accumTime = 0f;
            SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
            this._state = State.LVL_INTRO;
        }
        else
        {
            NowPlaying.levelNum = 1;

            LevelSelectLvl rs = this.gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
            rs.EnableForLevel(0, 1);

            this.enabled = false;
        }
    }

    private void onLevel3Selected()
    {
        if (this.blinkLevelNum == 2)
        {
            accumTime = 0f;
            SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
            this._state = State.LVL_INTRO;
        }
        else
        {
            NowPlaying.levelNum = 2;

            LevelSelectLvl rs = this.gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
            rs.EnableForLevel(0, 2);

            this.enabled = false;
        }
    }

    private void onLevel4Selected()
    {
        if (this.blinkLevelNum == 3)
        {
            accumTime = 0f;
            SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
            this._state = State.LVL_INTRO;
        }
        else
        {
            NowPlaying.levelNum = 3;

            LevelSelectLvl rs = this.gameObject.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
            rs.EnableForLevel(0, 3);

            this.enabled = false;
        }
    }

    /// <summary>
    /// A locked icon calls this after its lock delay. _showingMsg blocks every icon click until the
    /// box calls OnCloseMsg.
    /// </summary>
    private void onLevelDisSelected()
    {
        this._showingMsg = true;

        this._msgBox.Show(StringConsts.ASYLUM_LOCKED, 3, new OnCloseMsgBox(this.OnCloseMsg));
    }

    /// <summary>
    /// Refreshes the lock state of areas 1 to 3 from GameState. The null check skips the call
    /// before Start has built the icons. Setting Enabled also drops any click still waiting out its
    /// delay.
    /// </summary>
    public void Reload()
    {
        if (this.lvl2 == null)
            return;

        this.lvl2.Enabled = GameState.IsLevelEnabled(0, 1);
        this.lvl3.Enabled = GameState.IsLevelEnabled(0, 2);
        this.lvl4.Enabled = GameState.IsLevelEnabled(0, 3);
    }

    /// <summary>
    /// Starts the shine over blinkLevelNum with a fresh timer.
    /// </summary>
    private void OnMsgBoxDone()
    {
        this._state = State.ANIM_NEW_LEVEL;
        this.accumTime = 0f;
    }
}
