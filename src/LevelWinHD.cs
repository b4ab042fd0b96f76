/*
 * Hosts the win scene and picks its content from NowPlaying. In world 0 it activates the cutscene
 * for the current level; in worlds 1 and 2 it shows a background and a finish message box that
 * leads to the main menu. Continue forwards to the active level's cutscene script, and OnFinish,
 * called by those scripts, chooses the next scene.
 */
using UnityEngine;

public class LevelWinHD : MonoBehaviour
{
	public GUISkin gs;
	public GameObject[] lvlWin;
	public Texture texBackground;

    // Hud class
    HUDTexts hud = null;
    MsgBoxUnLock msgBox = null;

	int curLevelNum;
	bool showBackground = false;

	void Start()
	{
		if (!Strings.IsLoaded())
			Strings.LoadFromResources(string.Format("Strings/strings-{0}",ConfigParams.language));

        this.hud = GetComponent(typeof(HUDTexts)) as HUDTexts;
        this.msgBox = GetComponent(typeof(MsgBoxUnLock)) as MsgBoxUnLock;

		Debug.Log ( string.Format("NowPlaying.worldNum: {0} NowPlaying.levelNum: {1}", NowPlaying.worldNum, NowPlaying.levelNum));

		curLevelNum = NowPlaying.levelNum;
		if (NowPlaying.worldNum == 0) {
			showBackground = false;
			// lvlWin is indexed by level number, so it needs an entry for levelNum. For levelNum
			// 2, lvlWin[2] is activated and Continue later reaches its Level3Win.
			lvlWin[curLevelNum].SetActiveRecursively(true);
		} else if (NowPlaying.worldNum == 1) {
			showBackground = true;
			if (msgBox != null) {
				msgBox.Show(Strings.Get(StringConsts.BUDDY_CHALLENGE_FINISH_MSG), new OnMsgBoxUnLockEvent(OnFinalMsgBoxClosed));
			}
		} else if (NowPlaying.worldNum == 2) {
			showBackground = true;
			if (msgBox != null) {
				msgBox.Show(Strings.Get(StringConsts.MAYA_CHALLENGE_FINISH_MSG), new OnMsgBoxUnLockEvent(OnFinalMsgBoxClosed));
			}
		}
    }

    void OnGUI() {
    	if (showBackground) {
    		// The texture is drawn at its own pixel size from the top-left corner, not stretched
    		// to the screen.
    		GUI.DrawTexture(new Rect(0, 0, texBackground.width, texBackground.height), texBackground);    			
    	}
    }

    void OnFinalMsgBoxClosed() {
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

	public void Continue() {
		// curLevelNum is fixed in Start, so each value 0 to 3 reaches the matching LevelNWin
		// script and any other value does nothing.
		switch (curLevelNum) {
		case 0:
			lvlWin[curLevelNum].GetComponent<Level1Win>().Continue();
			break;
		case 1:
			lvlWin[curLevelNum].GetComponent<Level2Win>().Continue();
			break;
		case 2:
			lvlWin[curLevelNum].GetComponent<Level3Win>().Continue();
			break;
		case 3:
			lvlWin[curLevelNum].GetComponent<Level4Win>().Continue();
			break;
		}
	}

	public void OnFinish() {
		// Salimos
		if(NowPlaying.worldNum == 0) {
			if(NowPlaying.levelNum == 3)
				Application.LoadLevel(ConfigParams.SceneMainMenu);
			else
				Application.LoadLevel(ConfigParams.SceneLevelSelect);
		} else if(NowPlaying.worldNum == 1) {
			Application.LoadLevel(ConfigParams.SceneMainMenu);
		} else {
			Application.LoadLevel(ConfigParams.SceneMainMenu);
		}

	}

	void OnMsgBoxDone() {
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}


}
