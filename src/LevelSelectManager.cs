/*
 * Entry point of the level selection scene. On Start it loads strings if needed, stores itself in
 * a static instance and reads GameState.LastEvent to choose a world's selection object, the room
 * screen, or a direct jump into a room. The static methods go through that instance, so they work
 * only after Start has run. A direct jump sets NowPlaying and isLoading; OnGUI then draws a
 * loading label and asks GameManager to load the room once. Menu music starts at the end of Start
 * unless a new game begins in world 1 or 2.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour {
		
	public GameObject lvlSelectW1;
	public GameObject lvlSelectW2;
	public GameObject lvlSelectW3;
	public GUISkin gs;

	/// <summary>
	/// Set in Start; every static method reads it.
	/// </summary>
	private static LevelSelectManager instance;

	private LevelSelect3D _lvlSelectW13D;
	private LevelSelectLvlHD _lvlSelectLvlW1HD;
	private LevelSelectLvlHD _lvlSelectLvlW2HD;
	private LevelSelectLvlHD _lvlSelectLvlW3HD;

	private GUISprite shine;
    private bool isLoading;
	/// <summary>
	/// Counts OnGUI calls while loading so the level load is requested only on the first one.
	/// </summary>
	private int loadingUpdateCount;
	private bool triggerMusic = true;

	// Use this for initialization
	void Start () {
		if (!Strings.IsLoaded()) {
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}

		instance = this;
		
		_lvlSelectW13D = lvlSelectW1.GetComponent<LevelSelect3D>();
		_lvlSelectLvlW1HD = lvlSelectW1.GetComponent<LevelSelectLvlHD>();
		_lvlSelectLvlW2HD = lvlSelectW2.GetComponent<LevelSelectLvlHD>();
		_lvlSelectLvlW3HD = lvlSelectW3.GetComponent<LevelSelectLvlHD>();
		
		Debug.Log(string.Format("LevelSelectManager Event: {0} W: {1} L: {2} R: {3}", GameState.LastEvent, NowPlaying.worldNum, NowPlaying.levelNum, NowPlaying.roomNum));
		
		if (GameState.LastEvent == GameEvent.START_GAME) {
			EnableLevelSelectionNewUnlock(NowPlaying.worldNum, 0);
			// Worlds 1 and 2 load room 0 straight away on a new game, so the level-select music is
			// skipped.
			if (NowPlaying.worldNum == 1 || NowPlaying.worldNum == 2)
				triggerMusic = false;
		}
		else if (GameState.LastEvent == GameEvent.LVL_SELECT) {
			EnableLevelSelection(NowPlaying.worldNum);
		}
		else if ((GameState.LastEvent == GameEvent.ROOM_START) ||
				 (GameState.LastEvent == GameEvent.WON_A_ROOM_FOR_FIRST_TIME) ||
					(GameState.LastEvent == GameEvent.WON_A_ROOM_NOT_FIRST_TIME))
						{

			// Any room start or room win resumes the world's last played level and last unlocked
			// room.
			GoToLastPlayedRoom(NowPlaying.worldNum);

		}
		else if (GameState.LastEvent == GameEvent.ROOM_SELECT) {
			
			EnableRoomSelection(NowPlaying.worldNum);
			
		}
		else if (GameState.LastEvent == GameEvent.WON_A_LEVEL_FOR_FIRST_TIME 
					|| GameState.LastEvent == GameEvent.WON_A_LEVEL_NOT_FIRST_TIME) {
			
			// Level-won events are handled only for world 0, by activating its map object.
			if (NowPlaying.worldNum == 0) {
				lvlSelectW1.SetActiveRecursively(true);
			}
			
		}

		if (triggerMusic) {
			triggerMusic = false;
			SoundManager.PlayMusic((int)SndIdMenues.SND_LEVEL_SELECT);
		}
	}

	void OnGUI() {
		if (isLoading) {
            drawLoadingScreen();
			++loadingUpdateCount;
			// The loading label is drawn on this same pass before the load is requested; later
			// passes only redraw the label.
			if (loadingUpdateCount == 1) {
				GameManager.GoToLevel(GameState.GetRoomName(NowPlaying.worldNum, NowPlaying.levelNum, NowPlaying.roomNum));
			}
		}
	}

	// Statics
	public static void EnableLevelSelection(int worldNum){
		if (worldNum == 0){
			instance.lvlSelectW1.SetActiveRecursively(true);
			// Shows world 0's 3D level map and turns off its room screen.
			instance._lvlSelectLvlW1HD.enabled = false;
		}
		else if (worldNum == 1){
			instance.lvlSelectW2.active = true;
			instance._lvlSelectLvlW2HD.EnableForLevel (1, 0);
		}
		else if (worldNum == 2){
			instance.lvlSelectW3.active = true;
			instance._lvlSelectLvlW3HD.EnableForLevel (2, 0);
		}
	}
	
	/// <summary>
	/// In world 0, only the level map is shown. Worlds 1 and 2 skip level selection and load room 0
	/// of level 0 directly.
	/// </summary>
	public static void EnableLevelSelectionNewUnlock(int worldNum, int newLvl){
		if (worldNum == 0){
			EnableLevelSelection(worldNum);
			
			if (GameState.LastEvent == GameEvent.WON_A_LEVEL_FOR_FIRST_TIME
					 || GameState.LastEvent == GameEvent.WON_THE_GAME_FOR_FIRST_TIME
						 || GameState.LastEvent == GameEvent.START_GAME) {
				
				instance.lvlSelectW1.SetActiveRecursively(true);
				instance._lvlSelectLvlW1HD.enabled = false;
			}
		}else if (worldNum == 1 || worldNum == 2) {
			NowPlaying.worldNum = worldNum;
			NowPlaying.levelNum = 0;
			NowPlaying.roomNum = 0;

            instance.isLoading = true;
		}
	}
	
	public static void GoToLastPlayedRoom(int worldNum){
		int levelNum = GameState.GetLastPlayedLevelNum(worldNum) ;
        int roomNum = GameState.GetLastUnlockRoom(worldNum, levelNum);
        // Demo builds are locked to level 0, and the room is capped. For example, with a cap of 3
        // and last unlocked room 5, room 3 is loaded.
        if (ConfigParams.DEMOVERSION) {
            levelNum = 0;
            if (roomNum > ConfigParams.DEMOVERSION_LAST_LVL) {
                roomNum = ConfigParams.DEMOVERSION_LAST_LVL;
            }
        } 
        // A room number of -1 leaves NowPlaying unchanged and loads nothing.
        if (roomNum != -1) {
			NowPlaying.worldNum = worldNum;
			NowPlaying.levelNum = levelNum;
			NowPlaying.roomNum = roomNum;

            instance.isLoading = true;
		}
	}

	public static void EnableRoomSelection(int worldNum){
		if (worldNum == 0){
			instance.lvlSelectW1.active = true;
			instance._lvlSelectW13D.enabled = false;
			// A level number of -1 falls back to level 0.
			if (NowPlaying.levelNum != -1)
				instance._lvlSelectLvlW1HD.EnableForLevel (0, NowPlaying.levelNum);
			else
				instance._lvlSelectLvlW1HD.EnableForLevel (0, 0);
		}
		else if (worldNum == 1){
			instance.lvlSelectW2.active = true;
			instance._lvlSelectLvlW2HD.EnableForLevel (1, 0);
		}
		else if (worldNum == 2){
			instance.lvlSelectW3.active = true;
			instance._lvlSelectLvlW3HD.EnableForLevel (2, 0);
		}
	}
	
	private void showUnlock(){
		SoundManager.PlaySound((int)sndType.SND_MENU_UNLOCK_LVL);
	}

	static void OnBuddyChallengeWinClose() {
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}

    private void drawLoadingScreen()
    {
        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) -20, 
                    Screen.width, Screen.height),
                StringConsts.MENU_LOADING,
                gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
    }
}
