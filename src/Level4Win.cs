/*
 * Runs the final level's win cutscene and the story-completed message. After the pass-by and the
 * Level4-win dialogue, the first Continue fades the camera to white, swaps the transfer sprite for
 * a looping zipzap animation while fading back in, and resumes dialogue at ZIPZAP. The second
 * Continue stops all sound and starts the game-over music and message. showGameOver and accumTime,
 * shared by Update and OnGUI, time that message, and a timeout or a tap hands control to
 * LevelWinHD.OnFinish.
 */
using UnityEngine;
using System;

public class Level4Win : MonoBehaviour
{
	public GameObject transfer;
	public GameObject zipzap;

    public Texture msgBoxIcon;

	ModuleSprite sprTransfer;
	ModuleSprite sprZipZap;
	int frameCount;
	int footstepsSndId;
	int step;
	bool showGameOver;
	float accumTime;
	GUISkin gs;

	void Start() {
		sprTransfer = transfer.GetComponent<ModuleSprite>();
		sprZipZap = zipzap.GetComponent<ModuleSprite>();
		transfer.SetActiveRecursively(true);
		frameCount = 0;
		step = 0;
		showGameOver = false;
		accumTime = 0;
		// gs is taken from the LevelWinHD on the parent object, so this object must sit under one.
		gs = transform.parent.gameObject.GetComponent<LevelWinHD>().gs;
	}

    void OnGUI() {
    	if (showGameOver) {
			// accumTime counts seconds. The label shows from just after 1 s to just before 11 s,
			// after 11 s the scene is handed to OnFinish, and exactly 11 matches neither branch.
			if (accumTime > 1 && accumTime < 11) {
				StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1), Screen.width, 32), StringConsts.STORY_MODE_COMPLETED, gs.GetStyle("menuItem"), gs.GetStyle("menuItemBkg"));
			} else if (accumTime > 11) {
                // showGameOver is cleared here only after a first game win. Otherwise it stays
                // set, and later OnGUI calls reach this branch again.
                if (GameState.LastEvent == GameEvent.WON_THE_GAME_FOR_FIRST_TIME) {
                    showGameOver = false;
				}
                GameObject levelWinObj = GameObject.Find ("LevelWin");
                LevelWinHD levelWin = levelWinObj.GetComponent<LevelWinHD>();
                levelWin.OnFinish();
			}
    	}
    }

	void Update () {
		if (frameCount != -1) {
			frameCount++;
			if (frameCount > 1) {
				frameCount = -1;	// Desactivamos el frameCount
				startStep1();
			}
		}
		// accumTime grows only while showGameOver is set, so both thresholds count from
		// onEndStep3.
		if (showGameOver) {
			accumTime += Time.deltaTime;

			// Permitir que el jugador se salte los mensajes finales si hace seleccion en la
			// pantalla tactil
			if (Input.GetMouseButtonDown(0)) {
                GameObject levelWinObj = GameObject.Find ("LevelWin");
                LevelWinHD levelWin = levelWinObj.GetComponent<LevelWinHD>();
                levelWin.OnFinish();
			}

		}
	}

	public void Continue() {
		switch (step) {
		case 0:
			step++;
			onEndStep2();
			break;
		case 1:
			step++;
			onEndStep3();
			break;
		}
	}

	void startStep1() {
		sprTransfer.spriteDefAnim = "Dude_pass_by";
		sprTransfer.spriteAnimAutoStart = false;
		sprTransfer.renderer.enabled = true;
        sprTransfer.Play(false, false, onEndStep1);
        SoundManager.PlayMusic(SoundManager.AUDIO_WAGON_WHEELS);
        footstepsSndId = SoundManager.PlaySound (SoundManager.AUDIO_FOOTSTEPS);
	}

	void onEndStep1(object sender, String animName) {
        SoundManager.StopSound (footstepsSndId);
		startStep2();
	}

	void startStep2() {
		HUDTexts.StartDialogue("Level4-win");
	}

	void onEndStep2() {
		startStep3();
	}

	void startStep3() {
		// Make go out the final scene
		SoundManager.PlaySound(SoundManager.AUDIO_CALMING_SFX_2);
		CameraFade fader = Camera.mainCamera.GetComponent<CameraFade>();
		fader.alphaColor = Color.white;
		// OnFadeDone1 runs when this 0.25 s fade-out ends, so the sprite swap waits for it.
		fader.FadeOut(0.25f, new FadeDone(OnFadeDone1));
	}

	void onEndStep3() {
		// Show gameover text
        SoundManager.StopAll();
		showGameOver = true;
        SoundManager.PlayMusic(SoundManager.AUDIO_MUSIC_GAMEOVER);

        // When the unlock call returns true, the won sound also plays here, in addition to the
        // call below.
        if (SolnoLio.UnlockAchievement("ACH04_RD",
                                     StringConsts.ACH_UNLOCKED_AND_BB)) {
            SoundManager.PlaySound(SoundManager.AUDIO_WON_EVENT);
        }

        SoundManager.PlaySound(SoundManager.AUDIO_WON_EVENT);
	}

	void OnFadeDone1() {
        CameraFade fader = Camera.mainCamera.GetComponent<CameraFade>();
        fader.FadeIn(1.75f, new FadeDone(OnFadeDone2));

		sprTransfer.gameObject.renderer.enabled = false;
		// Both the renderer and the ModuleSprite component are switched off for the transfer
		// sprite.
		sprTransfer.enabled = false;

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

    void OnFinalMsgBoxClosed() {
        GameObject levelWinObj = GameObject.Find ("LevelWin");
        LevelWinHD levelWin = levelWinObj.GetComponent<LevelWinHD>();
        levelWin.OnFinish();
    }

}
