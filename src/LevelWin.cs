/*
 * Drives the win cutscenes for all four world-0 levels from one component, choosing each step by
 * NowPlaying.worldNum and levelNum. Start plays the pass-by with wagon music and footsteps, and
 * its end starts the level's dialogue. Each Continue call advances step and runs that level's next
 * animation, fade or game-over sequence, and the animation-end callbacks load the level select.
 * For the last level, showGameOver and accumTime let Update and OnGUI time the completed message,
 * which leads to the unlock box or the main menu.
 */
using UnityEngine;

public class LevelWin : MonoBehaviour
{
	public ModuleSprite sprTransfer;
	public ModuleSprite sprZipZap;
	public GUISkin gs;
	HUDTexts hud;
	int step;
    /// <summary>
    /// Each new footsteps sound overwrites this id, so the finish callbacks can stop only the most
    /// recent one.
    /// </summary>
    int footstepsSndId;

    int setPropsToSprite;

    // Properties of the sprite we set
    ModuleSprite spr = null;
    string animName = null;
    bool sprLooped = false;
    ModuleSprite.SpriteEventHandler sprHandler = null;

    // Unlock message box
    MsgBoxUnLock msgBox = null;
    bool showGameOver = false;
    float accumTime;

	void Start()
    {
		// Strings load once, from a resource path built from the configured language. This happens
		// in Start, before the Strings.Get calls in OnGUI.
		if (!Strings.IsLoaded())
			Strings.LoadFromResources(string.Format("Strings/strings-{0}",
				ConfigParams.language));
		// HUDTexts and MsgBoxUnLock are looked up on this same object. msgBox is needed for the
		// first-win unlock box.
		hud = GetComponent(typeof(HUDTexts)) as HUDTexts;
        msgBox = GetComponent(typeof(MsgBoxUnLock)) as MsgBoxUnLock;
		sprTransfer.spriteDefAnim = "Dude_pass_by";
		sprTransfer.spriteAnimAutoStart = true;
		sprTransfer.SetAnim("Dude_pass_by");
		sprTransfer.TimePerFrame = 80;
		sprTransfer.Play(false, false, OnDudePassFinish);
        SoundManager.PlayMusic(SoundManager.AUDIO_WAGON_WHEELS);
        footstepsSndId = SoundManager.PlaySound(SoundManager.AUDIO_FOOTSTEPS);
	}

    void OnGUI()
    {
        if (ConfigParams.FACEBOOK)
        {
            FacebookAPI.DrawMsgBox();
        }

        if (showGameOver)
        {
            // The label is drawn twice: first at (1, h/2+1) with the background style, then at (0,
            // h/2) with the item style. This leaves a one-pixel offset copy beneath. On a
            // 480-pixel-high screen the two copies sit at rows 241 and 240.
            if (accumTime > 1 && accumTime < 11) {
			    GUI.Label (new Rect (1, (Screen.height >> 1) + 1, Screen.width, 32), Strings.Get(StringConsts.STORY_MODE_COMPLETED), gs.GetStyle("menuItemBkg"));
			    GUI.Label (new Rect (0, (Screen.height >> 1), Screen.width, 32), Strings.Get(StringConsts.STORY_MODE_COMPLETED), gs.GetStyle("menuItem"));
            } else if (accumTime > 11) {
                // On a first game win, the won sound plays and the unlock box opens, and clearing
                // showGameOver makes this happen once. Closing the box loads the main menu through
                // OnFinalMsgBoxClosed.
                if (GameState.LastEvent == GameEvent.WON_THE_GAME_FOR_FIRST_TIME) {
                    SoundManager.PlaySound(SoundManager.AUDIO_WON_EVENT);
                    msgBox.Show(Strings.Get(StringConsts.UNLOCK_BUDDY_CHALLENGE), new OnMsgBoxUnLockEvent(OnFinalMsgBoxClosed));
                    showGameOver = false;
                } else {
                    Application.LoadLevel(ConfigParams.SceneMainMenu);
                }
            }
        }
    }

    void Update() {
        if (showGameOver) {
            accumTime += Time.deltaTime;

            // Skip ending messages if any touch happen
            if (Input.GetMouseButtonDown(0)) {
                // A tap takes the same exit as the 11 s timeout at any moment while showGameOver
                // is set, even before the message appears.
                if (GameState.LastEvent == GameEvent.WON_THE_GAME_FOR_FIRST_TIME) {
                    SoundManager.PlaySound(SoundManager.AUDIO_WON_EVENT);
                    msgBox.Show(Strings.Get(StringConsts.UNLOCK_BUDDY_CHALLENGE), new OnMsgBoxUnLockEvent(OnFinalMsgBoxClosed));
                    showGameOver = false;
                } else {
                    Application.LoadLevel(ConfigParams.SceneMainMenu);
                }
            }

        }
    }

    void OnFinalMsgBoxClosed() {
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

    public void Continue() {
		// step is incremented first, so the first call is handled as case 1 and the second as case
		// 2. Outside world 0 only the counter changes.
		step++;
        if (NowPlaying.worldNum == 0)
        {
            if (NowPlaying.levelNum == 0)
            {
                // Level 0: case 1 plays the wagon pass-by, whose end resumes dialogue at ICECREAM.
                // Case 2 plays the wagon return, whose end loads level select.
                switch (step) {
                    case 1:
                        SoundManager.PlaySound(SoundManager.AUDIO_BELL);
                        sprTransfer.SetAnim("Wagon_Pass_by");
                        sprTransfer.TimePerFrame = 80;
                        sprTransfer.Play(false, false, OnWagonPassFinish);
                        break;
                    case 2:
                        SoundManager.PlaySound(SoundManager.AUDIO_BELL);
                        sprTransfer.SetAnim("Wagon_Return");
                        sprTransfer.TimePerFrame = 80;
                        sprTransfer.Play(false, false, OnWagonReturnFinish);
                        break;
                }
            }
            else if (NowPlaying.levelNum == 1)
            {
                switch (step)
                {
                   case 1:
    					footstepsSndId = SoundManager.PlaySound(SoundManager.AUDIO_FOOTSTEPS);
                        sprTransfer.SetAnim("Dude_return");
                        sprTransfer.TimePerFrame = 80;
                        sprTransfer.Play(false, false, OnDudeReturnFinish);
                        break;
                }
            }
            else if (NowPlaying.levelNum == 2)
            {
                switch (step)
                {
                   case 1:
    					footstepsSndId = SoundManager.PlaySound(SoundManager.AUDIO_FOOTSTEPS);
                        sprTransfer.SetAnim("Dude_return");
                        sprTransfer.TimePerFrame = 80;
                        sprTransfer.Play(false, false, OnDudeReturnFinish);
                        break;
                }
            }
            else if (NowPlaying.levelNum == 3) {
                switch (step)
                {
                // Level 3: case 1 starts the fade sequence through OnFadeDone1 and OnFadeDone2.
                // Case 2 starts the game-over state that Update and OnGUI then time.
                case 1: {
                        // Make go out the final scene
                        SoundManager.PlaySound(SoundManager.AUDIO_CALMING_SFX_2);
                        CameraFade fader = Camera.mainCamera.GetComponent(typeof(CameraFade)) as CameraFade;
                        fader.alphaColor = Color.white;
                        fader.FadeOut(0.25f, new FadeDone(OnFadeDone1));
                        break;
                    }
                case 2: {
                        // Show gameover text
                        SoundManager.StopAll();
                        showGameOver = true;
                        SoundManager.PlayMusic(SoundManager.AUDIO_MUSIC_GAMEOVER);
                        SolnoLio.UnlockAchievement("ACH04_RD", StringConsts.ACH_UNLOCKED_AND_BB);
                        break;
                    }
                }
            }
        }
	}

    /// <summary>
    /// Runs when the 0.25 s fade-out ends. It starts a 1.75 s fade-in that ends in OnFadeDone2,
    /// hides the transfer sprite and starts the zipzap animation looping.
    /// </summary>
    void OnFadeDone1() {
        CameraFade fader = Camera.mainCamera.GetComponent(typeof(CameraFade)) as CameraFade;
        fader.FadeIn(1.75f, new FadeDone(OnFadeDone2));

        sprTransfer.gameObject.renderer.enabled = false;

        sprZipZap.gameObject.renderer.enabled = true;
        sprZipZap.spriteDefAnim = "zipzap";
        sprZipZap.spriteAnimAutoStart = true;
        sprZipZap.SetAnim("zipzap");
        sprZipZap.TimePerFrame = 80;
        sprZipZap.Play(true);
    }

    void OnFadeDone2() {
        CameraFade fader = Camera.mainCamera.GetComponent(typeof(CameraFade)) as CameraFade;
        fader.enabled = false;

        SoundManager.PlayMusic(SoundManager.AUDIO_MUSIC_AFTERGAME);
        HUDTexts.ResumeOn(Dialog.GetLineNumAtLabel("ZIPZAP"));
    }

	/// <summary>
	/// For world 0 this shows the transfer sprite and restarts the pass-by with the same callback
	/// as Start. For every world it ends by activating this object.
	/// </summary>
	public void SetActiveFor(int worldNum, int lvlNum) {
		if (worldNum == 0) {
			sprTransfer.gameObject.renderer.enabled = true;
			sprTransfer.spriteDefAnim = "Dude_pass_by";
			sprTransfer.spriteAnimAutoStart = true;
			sprTransfer.SetAnim("Dude_pass_by");
			sprTransfer.TimePerFrame = 80;
			sprTransfer.Play(false, false, OnDudePassFinish);
		}
		else if (worldNum == 1) {
		}
		gameObject.active = true;
	}

	/// <summary>
	/// levelNum 0 to 3 pick Level1-win to Level4-win. Any other value starts no dialogue, though
	/// the footsteps still stop.
	/// </summary>
	void OnDudePassFinish(object sender, string animName) {
        SoundManager.StopSound(footstepsSndId);
		if (NowPlaying.levelNum == 0)
			HUDTexts.StartDialogue("Level1-win");
		else if (NowPlaying.levelNum == 1)
			HUDTexts.StartDialogue("Level2-win");
		else if (NowPlaying.levelNum == 2)
			HUDTexts.StartDialogue("Level3-win");
		else if (NowPlaying.levelNum == 3)
			HUDTexts.StartDialogue("Level4-win");
	}

	void OnWagonPassFinish(object sender, string animName) {
		HUDTexts.ResumeOn(Dialog.GetLineNumAtLabel("ICECREAM"));
	}
	void OnWagonReturnFinish(object sender, string animName) {
        SoundManager.StopSound(footstepsSndId);
		// The level select shows the newly unlocked level from the last event.
		Application.LoadLevel(ConfigParams.SceneLevelSelect);
	}

    /// <summary>
    /// Opens the Facebook pause message, and closing that loads the scene named SceneMenuBuy.
    /// </summary>
    void onFacebookPublishMsgBoxClosePublish() {
        FacebookAPI.ShowMsgPause(onFacebookPauseClosed);
    }

    void onFacebookPauseClosed() {
        Application.LoadLevel("SceneMenuBuy");
    }

	void OnDudeReturnFinish(object sender, string animName) {
        SoundManager.StopSound(footstepsSndId);
		Application.LoadLevel(ConfigParams.SceneLevelSelect);
    }

	void OnZipZapAnimFinish(object sender, string animName) {
	}
}
