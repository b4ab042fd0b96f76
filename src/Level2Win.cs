/*
 * Plays the level-two win cutscene: the transfer sprite's pass-by with wagon music and footsteps,
 * then the Level2-win dialogue, then a return walk started by Continue. After the walk, the
 * LevelWinHD on the object named LevelWin leaves the scene. Animation ends drive the steps through
 * Play callbacks, and Continue handles only step 0, so repeat calls do nothing.
 */
using UnityEngine;
using System;

public class Level2Win : MonoBehaviour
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
		if (frameCount != -1) {
			frameCount++;
			if (frameCount > 1) {
				frameCount = -1;	// Desactivamos el frameCount
				startStep1();
			}
		}
	}

	public void Continue() {
		switch (step) {
		case 0:
			step++;
			onEndStep2();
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
		HUDTexts.StartDialogue("Level2-win");
	}

	void onEndStep2() {
		startStep3();
	}

	void startStep3() {
        // footstepsSndId is overwritten with this new sound so onEndStep3 can stop it before
        // finishing.
        footstepsSndId = SoundManager.PlaySound (SoundManager.AUDIO_FOOTSTEPS);
        sprTransfer.SetAnim("Dude_return");
        sprTransfer.Play(false, false, onEndStep3);
	}

	void onEndStep3(object sender, String animName) {
        SoundManager.StopSound (footstepsSndId);
		GameObject levelWinObj = GameObject.Find ("LevelWin");
		LevelWinHD levelWin = levelWinObj.GetComponent<LevelWinHD>();
        levelWin.OnFinish();
	}

}
