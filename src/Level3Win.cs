/*
 * Runs the level-three win cutscene with the same flow as level two: pass-by with wagon music and
 * footsteps, the Level3-win dialogue, a return walk on the first Continue, then OnFinish on the
 * LevelWinHD found on the object named LevelWin. Steps advance on animation-end callbacks and on
 * Continue, and later Continue calls fall outside the switch.
 */
using UnityEngine;
using System;

public class Level3Win : MonoBehaviour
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

	void Update() {
		if (frameCount != -1) {
			frameCount++;
			// Step one starts on the second Update call, and setting frameCount to -1 keeps it
			// from starting again.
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
		HUDTexts.StartDialogue("Level3-win");
	}

	void onEndStep2() {
		startStep3();
	}

	void startStep3() {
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
