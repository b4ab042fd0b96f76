/*
 * Runs level flow through static calls backed by the scene's GameManager instance. Awake resets
 * GoalManager so that the plates registered in this level count from zero, and Start sets the
 * player speed. OpenExitDoorAndGo disables the HUD and undo and arms a 1.2 second timer, which
 * Update uses to open the exit door. The GoTo methods load the next scene.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour {
	private static GameManager instance;
	private static float waitTime;
	private static float accumTime;
	private static bool waiting;

	void Awake(){
		instance = this;
		GoalManager.Reset();
	}

	// Use this for initialization
	void Start () {
		waiting = false;
		OnLevelStart();
	}
	
	// Update is called once per frame
	void Update () {
		if(waiting){
			accumTime += Time.deltaTime;
			if(accumTime >= waitTime){
				waiting = false;
				// Expects one object tagged PlayerEntrance that has a PlayerEntrance component.
				GameObject go = GameObject.FindGameObjectWithTag("PlayerEntrance");
				PlayerEntrance pe = go.GetComponent(typeof(PlayerEntrance)) as PlayerEntrance;
				pe.OpenExitDoor();
			}
		}
	}

	void OnLevelStart(){
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		PlayerMover pm = go.GetComponent(typeof(PlayerMover)) as PlayerMover;
		if(ConfigParams.gameSpeedNormal){
			pm.SetSpeed(150.0f);
		}else{
			pm.SetSpeed(300.0f);
		}
	}
	
	/// <summary>
	/// Puts the speed back to 150 before leaving a level; GoToLevel skips this step.
	/// </summary>
	void OnLevelEnd(){
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		PlayerMover pm = go.GetComponent(typeof(PlayerMover)) as PlayerMover;
		pm.SetSpeed(150.0f);
	}

	public static void GoToMainMenu(){
		instance.OnLevelEnd();
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}

	public static void GoToRoomSelection(){
		instance.OnLevelEnd();
		GameState.LastEvent = GameEvent.ROOM_SELECT;
		Application.LoadLevel(ConfigParams.SceneLevelSelect);
	}

	public static void GoToLevel(int lvlNum){
		Application.LoadLevel(String.Format("Level1-{0}", lvlNum));
	}

	public static void GoToLevel(string lvl){
		Application.LoadLevel(lvl);
	}

	public static void GoToNextLevel(){

		instance.OnLevelEnd();
		// World 0 example: with levelNum 0 and roomNum 3, the room becomes 4 and Level1-5 loads.
		// From room index 9 the win scene loads instead. For worlds other than 0, 1 and 2 nothing
		// loads, though OnLevelEnd has already run.
		if(NowPlaying.worldNum == 0){
			if( NowPlaying.roomNum < 9){
				NowPlaying.roomNum++;
				Application.LoadLevel(String.Format("Level{0}-{1}", NowPlaying.levelNum+1, NowPlaying.roomNum+1));
			}else{
				Application.LoadLevel(ConfigParams.SceneLevelWin);
			}
		}else if(NowPlaying.worldNum == 1){
			if(NowPlaying.roomNum < GameState.GetRoomsPerLevel(NowPlaying.worldNum)-1){
				NowPlaying.roomNum++;
				// Format index {1} picks the room and the leading 0 argument is ignored: roomNum 2
				// becomes 3 and loads Level5-4.
				Application.LoadLevel(String.Format("Level5-{1}", 0, NowPlaying.roomNum+1));
			}else{
				Application.LoadLevel(ConfigParams.SceneBuddyBoxWin);
			}
		}else if(NowPlaying.worldNum == 2){
			if(NowPlaying.roomNum < GameState.GetRoomsPerLevel(NowPlaying.worldNum)-1){
				NowPlaying.roomNum++;
				Application.LoadLevel(String.Format("Level6-{1}", 0, NowPlaying.roomNum+1));
			}else{
				Application.LoadLevel(ConfigParams.SceneTempleWin);
			}
		}

	}

	public static void OnCrateEndItsMove(Crate c){
		ObjectiveManager.CrateWasMoved(c);
		ObjectiveManager.CrateEndItsMove(c);
	}

	public static void OpenExitDoorAndGo(){
		SoundManager.PlaySound(11);
		CameraLimits cl = Camera.mainCamera.GetComponent<CameraLimits>();
		if(cl!=null){
			cl.MoveToIsoView();
		}
		waiting = true;
		accumTime = 0;
		waitTime = 1.2f;
		HUDManager.SetEnableState(false);
		UndoManager.SetEnableState(false);
	}
}
