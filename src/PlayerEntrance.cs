/*
 * Runs the start and end of a room. The player is placed at the entrance, the screen fades in, the
 * curtain opens and, if there is an entrance door, the player walks through it before the HUD and
 * a dialogue or objective start. After OpenExitDoor the player walks out and the room is recorded
 * as won. A score box may show, then the curtain closes, the screen fades out and the next level
 * loads. Each step starts the next from its completion callback, so the order lives in the chain
 * of private handlers.
 */
using System;
using UnityEngine;

public class PlayerEntrance : MonoBehaviour
{
	private enum State
	{
		NONE,
		OPENING_DOOR
	}

	public GUISkin gs;

	public Texture texBlackBox;

	private Transform start;

	private Transform end;

	private Transform exitEnd;

	private PlayerEntrance.State state;

	private CameraFade fader;

	private InGameDoor igDoor;

	private GameObject entranceDoor;

	private GameObject exitDoor;

	private bool movingPlayer;

	private CameraLimits _camLimits;

	private bool showLabel;

	private bool isLoading;

	private int loadingUpdateCount;

	private void Start()
	{
		// Markers are matched by exact name among all child transforms; if several share a name,
		// the last one found is kept.
		Component[] componentsInChildren = base.gameObject.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].name == "EntranceStart")
			{
				this.start = (componentsInChildren[i] as Transform);
			}
			else if (componentsInChildren[i].name == "EntranceEnd")
			{
				this.end = (componentsInChildren[i] as Transform);
			}
			else if (componentsInChildren[i].name == "ExitEnd")
			{
				this.exitEnd = (componentsInChildren[i] as Transform);
			}
		}
		this.fader = (base.gameObject.GetComponentInChildren(typeof(CameraFade)) as CameraFade);
		this.state = PlayerEntrance.State.NONE;
		this.locatePlayer();
		this.entranceDoor = GameObject.FindGameObjectWithTag("EntranceDoor");
		this.exitDoor = GameObject.FindGameObjectWithTag("ExitDoor");
		if (this.exitDoor == null)
		{
			Debug.Log("Warning: This Level has not exit door.");
		}
		// The curtain is found by tag, or by object name if no object has the tag, and its
		// InGameDoor drives the opening and closing of the room.
		GameObject curtainDoor = GameObject.FindGameObjectWithTag("CurtainDoor");
		if (curtainDoor == null)
		{
			curtainDoor = GameObject.Find("PlayerEntranceCurtainDoor");
		}
		this.igDoor = (curtainDoor.GetComponent(typeof(InGameDoor)) as InGameDoor);
		this.movingPlayer = false;
		// The fade-in, and so the whole entrance chain, starts only in play mode.
		if (Application.isPlaying)
		{
			this.showLabel = true;
			this.fader.FadeIn(new FadeDone(this.OnFadeDone));
		}
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		this._camLimits = (mainCamera.GetComponent(typeof(CameraLimits)) as CameraLimits);

		// Snaps the camera to the player that locatePlayer just placed.
		this._camLimits.LookAtPlayerNow();
	}

	private void OnGUI()
	{
		GUI.depth = -20;
		if (ConfigParams.FACEBOOK)
		{
			FacebookAPI.DrawMsgBox();
		}
		if (this.showLabel)
		{
			// World 0 uses the level number, worlds 1 and 2 use fixed offsets 4 and 5, and any
			// other world uses 0.
			int titleIndex = 0;
			if (NowPlaying.worldNum == 0)
			{
				titleIndex = NowPlaying.levelNum;
			}
			else if (NowPlaying.worldNum == 1)
			{
				titleIndex = 4;
			}
			else if (NowPlaying.worldNum == 2)
			{
				titleIndex = 5;
			}
			// The offset is added to the enum value, so consecutive constants after ASYLUM_1_NAME
			// hold the titles: world 1 shows ASYLUM_1_NAME + 4. Rooms work the same way, with room
			// 0 giving ROOM1.
			StringConsts levelName = StringConsts.ASYLUM_1_NAME + titleIndex;
            StringUtil.DrawLabel(new Rect(4f, (Screen.height >> 1) - 40, Screen.width, 40f), levelName, this.gs.GetStyle("WelcomeTitle"), this.gs.GetStyle("WelcomeTitleBkg"));
            StringConsts roomName = StringConsts.ROOM1 + NowPlaying.roomNum;
            StringUtil.DrawLabel(new Rect(4f, (Screen.height >> 1) + 40, Screen.width, 40f), roomName, this.gs.GetStyle("WelcomeTitle"), this.gs.GetStyle("WelcomeTitleBkg"));
		}
		if (this.isLoading)
		{
			GUI.depth = -20;
			this.drawLoadingScreen();
			// OnGUI can run several times per frame, so the loading screen draws on every call but
			// the next level is requested only on the first.
			this.loadingUpdateCount++;
			if (this.loadingUpdateCount == 1)
			{
				if (!ConfigParams.DEMOVERSION)
				{
					GameManager.GoToNextLevel();
				}
				else
				{
					Debug.Log(string.Format("W: {0} L: {1} R: {2}", NowPlaying.worldNum, NowPlaying.levelNum, NowPlaying.roomNum));
					// In the demo, finishing room DEMOVERSION_LAST_LVL of world 0, level 0 loads
					// the purchase scene instead of the next level.
					if ((NowPlaying.worldNum == 0) && (NowPlaying.levelNum == 0) && (NowPlaying.roomNum == ConfigParams.DEMOVERSION_LAST_LVL))
					{
						Application.LoadLevel(ConfigParams.SceneBuyFullGame);
					}
					else
					{
						GameManager.GoToNextLevel();
					}
				}
			}
		}
	}

	private void Update()
	{
		// The camera follows the player while movingPlayer is set, which happens when a door
		// opens; onCloseEntranceDoor clears it.
		if (this.movingPlayer)
		{
			this._camLimits.LookAtPlayer();
		}
	}

	public bool IsMovingPlayer()
	{
		return this.movingPlayer;
	}

	private void OnDrawGizmos()
	{
		if (this.start != null)
		{
			Gizmos.DrawIcon(this.start.position, "actor1.png");
		}
		if (this.end != null)
		{
			Gizmos.DrawIcon(this.end.position, "actor2.png");
		}
		if (this.exitEnd != null)
		{
			Gizmos.DrawIcon(this.exitEnd.position, "actorExit.png");
		}
		Gizmos.color = Color.blue;
		if ((this.start != null) && (this.end != null))
		{
			Gizmos.DrawLine(this.start.position, this.end.position);
		}
	}

	public void OpenEntranceDoor()
	{
		Door door = this.entranceDoor.GetComponent(typeof(Door)) as Door;
		if (door != null)
		{
			this.movingPlayer = true;
			SoundManager.PlaySound(SoundList.SND_DOOR_OPEN);
			door.OpenDoor(new DoorOpened(this.onOpenEntranceDoor));
		}
	}

	public void CloseEntranceDoor()
	{
		Door door = this.entranceDoor.GetComponent(typeof(Door)) as Door;
		if (door != null)
		{
			SoundManager.PlaySound(SoundList.SND_DOOR_CLOSE);
			door.CloseDoor(new DoorOpened(this.onCloseEntranceDoor));
		}
	}

	public void OpenExitDoor()
	{
		Door door = this.exitDoor.GetComponent(typeof(Door)) as Door;
		if (door != null)
		{
			this.movingPlayer = true;
			SoundManager.PlaySound(SoundList.SND_DOOR_OPEN);
			door.OpenDoor(new DoorOpened(this.onOpenExitDoor));
		}
	}

	private void onOpenEntranceDoor()
	{
		this.showLabel = false;
		TileManager.TracePathS(this.end.position);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerMover mover = player.GetComponent(typeof(PlayerMover)) as PlayerMover;
		// If no path to the end marker comes back, the player is not moved and no later entrance
		// step runs.
		Vector3[] path = TileManager.WalkToSelectedTile();
		if (path != null)
		{
			mover.MoveTo(path, new EventNotification(this.playerReachGoalNotify));
		}
	}

	/// <summary>
	/// Last entrance step: the HUD is enabled, and the completion objective is activated only when
	/// no dialogue started.
	/// </summary>
	private void onCloseEntranceDoor()
	{
		this.movingPlayer = false;
		if (!HUDTexts.StartDialogue())
		{
			ObjectiveManager.ActivateObjective("OBJ_COMPLETE_LEVEL");
		}
		HUDManager.SetEnableState(true);
	}

	private float getFloorPos(Vector3 pos)
	{
		RaycastHit raycastHit;
		// Casts down from y = 1000 over 2000 units, so only floors between 1000 and -1000 are
		// found; with no hit the player goes to y = 0.
		if (Physics.Raycast(new Vector3(pos.x, 1000f, pos.z), Vector3.down, out raycastHit, 2000f))
		{
			return raycastHit.point.y;
		}
		return 0f;
	}

	private void locatePlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		float floorPos = this.getFloorPos(this.start.position);
		player.transform.position = new Vector3(this.start.position.x, floorPos, this.start.position.z);
	}

	/// <summary>
	/// After the fade-in, the curtain slides open and then calls OnLevelDoorOpened.
	/// </summary>
	private void OnFadeDone()
	{
		this.igDoor.GetOut(new OnDone(this.OnLevelDoorOpened));
	}

	/// <summary>
	/// With no entrance door the walk is skipped and the end-of-entrance steps run at once, hiding
	/// the title here instead.
	/// </summary>
	private void OnLevelDoorOpened()
	{
		if (this.entranceDoor != null)
		{
			this.OpenEntranceDoor();
		}
		else
		{
			this.showLabel = false;
			if (!HUDTexts.StartDialogue()) ObjectiveManager.ActivateObjective("OBJ_COMPLETE_LEVEL");
			HUDManager.SetEnableState(true);
		}
	}

	private void OnLevelDoorClosed()
	{
		if (ConfigParams.FACEBOOK && Application.loadedLevelName == "Level1-5")
		{
			// With FACEBOOK set on scene Level1-5, a publish box with a random portrait is shown
			// first; publishing passes through a pause box, and both paths end in the same
			// fade-out.
			int portrait = UnityEngine.Random.Range(1, 4);
			string pubImgUrl;
			if (portrait == 1)
			{
				pubImgUrl = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait1.png";
			}
			else if (portrait == 2)
			{
				pubImgUrl = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait2.png";
			}
			else if (portrait == 3)
			{
				pubImgUrl = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait3.png";
			}
			else
			{
				pubImgUrl = "http://www.studio.example/psychoban/lite/fb-psychoban-portrait4.png";
			}
			FacebookAPI.ShowPublishMsgBox(Strings.Get(StringConsts.PUBLISH_MSG_TEXT_1), Strings.Get(StringConsts.PUBLISH_TITLE_1), Strings.Get(StringConsts.PUBLISH_BODY_1), "http://apps.facebook.com/YOUR_FACEBOOK_APP_NAMESPACE/", pubImgUrl, Strings.Get(StringConsts.PUBLISH_PROMPT_MSG), new OnCloseMsgBox(this.onFacebookPublishMsgBoxClosePublish), new OnCloseMsgBox(this.onFacebookPauseClosed));
		}
		else
		{
			this.fader.FadeOut(new FadeDone(this.OnFadeOutDone));
		}
	}

	private void playerReachGoalNotify(object sender)
	{
		this.CloseEntranceDoor();
	}

	private void onOpenExitDoor()
	{
		TileManager.TracePathS(this.exitEnd.position);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerMover mover = player.GetComponent(typeof(PlayerMover)) as PlayerMover;
		Vector3[] path = TileManager.WalkToSelectedTile();
		if (path != null)
		{
			mover.MoveTo(path, new EventNotification(this.playerReachExit));
		}
	}

	private void playerReachExit(object sender)
	{
		Door door = this.exitDoor.GetComponent(typeof(Door)) as Door;
		if (door != null)
		{
			SoundManager.PlaySound(SoundList.SND_DOOR_CLOSE);
			door.CloseDoor(new DoorOpened(this.onExitDoorClosed));
		}
	}

	private void onExitDoorClosed()
	{
		// The win is stored with the timer score before any score box shows.
		GameState.SetWonRoom(NowPlaying.worldNum, NowPlaying.levelNum, NowPlaying.roomNum, GameTimer.GetScore());
		// The score box appears only in timed mode with a positive start score; otherwise the
		// curtain closes at once.
		if (GameMode.PuzzleTimed && GameTimer.GetStartScore() > 0)
		{
			MsgBoxRoomCleared msgBoxRoomCleared = GameObject.FindWithTag("Managers").GetComponent(typeof(MsgBoxRoomCleared)) as MsgBoxRoomCleared;
			int titleIndex = 0;
			if (NowPlaying.worldNum == 0)
			{
				titleIndex = NowPlaying.levelNum;
			}
			else if (NowPlaying.worldNum == 1)
			{
				titleIndex = 4;
			}
			else if (NowPlaying.worldNum == 2)
			{
				titleIndex = 5;
			}
			msgBoxRoomCleared.Show(titleIndex, GameTimer.GetScore(), GameTimer.GetStartScore(), GameTimer.GetSilverScore(), GameTimer.GetGoldScore(), new OnMsgBoxRoomClearedEvent(this.onMsgBoxScoreClose));
		}
		else
		{
			this.onMsgBoxScoreClose();
		}
	}

	private void onMsgBoxScoreClose()
	{
		this.igDoor.GetIn(new OnDone(this.OnLevelDoorClosed));
	}

	private void OnFadeOutDone()
	{
		// Disables the CameraFade on this object, then flags loading so OnGUI covers the screen
		// and requests the next level.
		CameraFade cameraFade = base.gameObject.GetComponent<CameraFade>();
		cameraFade.enabled = false;
		this.isLoading = true;
	}

	private void onFacebookPublishMsgBoxClosePublish()
	{
		FacebookAPI.ShowMsgPause(new OnCloseMsgBox(this.onFacebookPauseClosed));
	}

	private void onFacebookPauseClosed()
	{
		this.fader.FadeOut(new FadeDone(this.OnFadeOutDone));
	}

	private void drawLoadingScreen()
	{
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.texBlackBox);
		StringUtil.DrawLabel(new Rect(0f, (Screen.height >> 1) - 20, Screen.width, Screen.height), StringConsts.MENU_LOADING, this.gs.GetStyle("mainMenuLabelRed"), this.gs.GetStyle("mainMenuLabelBkg"));
	}
}
