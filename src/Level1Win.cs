/*
 * Plays the level-one win cutscene on the transfer sprite as a chain of steps. First comes a
 * pass-by animation with wagon music and footsteps, then the Level1-win dialogue, then a wagon
 * pass-by and a wagon return, each started by a Continue call. Animation steps chain through Play
 * completion callbacks, and dialogue steps wait for Continue. The last callback asks the
 * LevelWinHD on the object named LevelWin to leave the scene.
 */
using UnityEngine;
using System;

public class Level1Win : MonoBehaviour
{
	public GameObject transfer;
    ModuleSprite sprTransfer;
	int frameCount;
    int footstepsSndId;
    int step;

	void Start() {
		sprTransfer = transfer.GetComponent<ModuleSprite>();
		transfer.SetActiveRecursively(true);
		frameCount = 0;
        step = 0;
    }

	void Update () {
		// frameCount counts Update calls from 0. The second call takes it past 1, so step one
		// starts once and -1 switches the counter off.
		if (frameCount != -1) {
			frameCount++;
			if (frameCount > 1) {
				frameCount = -1;	// Desactivamos el frameCount
				startStep1();
			}
		}
	}

	public void Continue() {
		// The first call (step 0) runs the wagon pass-by and the second (step 1) runs the wagon
		// return. step then stays at 2, and later calls match no case.
		switch (step) {
		case 0:
			step++;
			onEndStep2();
			break;
		case 1:
			step++;
			onEndStep4();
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
		HUDTexts.StartDialogue("Level1-win");
	}

	void onEndStep2() {
		startStep3();
	}

	void startStep3() {
        SoundManager.PlaySound (SoundManager.AUDIO_BELL);
		sprTransfer.SetAnim("Wagon_Pass_by");
		sprTransfer.TimePerFrame = 80;
        sprTransfer.Play(false, false, onEndStep3);
	}

	void onEndStep3(object sender, String animName) {
		startStep4();
	}

	void startStep4() {
		HUDTexts.ResumeOn(Dialog.GetLineNumAtLabel ("ICECREAM"));
	}

	void onEndStep4() {
		startStep5();
	}

	void startStep5() {
        SoundManager.PlaySound (SoundManager.AUDIO_BELL);
		sprTransfer.SetAnim("Wagon_Return");
		sprTransfer.TimePerFrame = 80;
		sprTransfer.Play(false, false, onEndStep5);
	}

	void onEndStep5(object sender, String animName) {
		GameObject levelWinObj = GameObject.Find ("LevelWin");
		LevelWinHD levelWin = levelWinObj.GetComponent<LevelWinHD>();
        levelWin.OnFinish();
	}

}
