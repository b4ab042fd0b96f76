/*
 * Keeps per-room progress for three worlds in static jagged arrays indexed [level][room], each
 * entry a LevelInfo holding a won flag and the best time left. Reset allocates fresh entries,
 * LoadSavedGame rebuilds them from one PlayerPrefs string per world, and SaveGame writes them
 * back. Most queries expect Reset to have run, which InitIfNecessary and IsRoomUnLocked arrange.
 * Unlocking is chained: a room opens when the room before it is won, and a level or world opens
 * when room 9 of the one before it is won. SetWonRoom records a win, sets LastEvent for callers to
 * react to, reports scores and saves.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GameState
{
	/// <summary>
	/// Level slots for world 1; Reset fills all four with ROOMS_PER_LEVEL entries each.
	/// </summary>
	private static LevelInfo[][] world1 = new LevelInfo[4][];
	
	public const int WORLD1 = 0;
	public const string KEY_WORLD_1 = "Psycho-W1State";
	public const int LEVELS_PER_GAME = 4;
	public const int ROOMS_PER_LEVEL = 10;
	
	private const int WORST_SCORE_VALUE = 0;

	private static LevelInfo[][] world2 = new LevelInfo[1][]; //bb has 1 lv, max 4 lvs
	
	public const int WORLD2 = 1;
	public const string KEY_WORLD_2 = "Psycho-W2State";
	public const int BB_LEVELS_PER_GAME = 1;
	public const int BB_ROOMS_PER_LEVEL = 10;
		
	/// <summary>
	/// Ten level slots, but Reset only fills the first MAYA_LEVELS_PER_GAME of them, so slots 1 to
	/// 9 stay null and IsLevelEnabled reports false for them.
	/// </summary>
	private static LevelInfo[][] world3 = new LevelInfo[10][];
	
	public const int WORLD3 = 2;	
	public const string KEY_WORLD_3 = "Psycho-W3State";
	public const int MAYA_LEVELS_PER_GAME = 1;
	public const int MAYA_ROOMS_PER_LEVEL = 10;
			
	public static int _lastPlayedWorld = 0;
	public static int _lastPlayedLevel = 0;
	public static int _lastPlayedRoom = 0;
	
	/// <summary>
	/// Set by Reset, LoadSavedGame and SetWonRoom to tell callers what just happened;
	/// LastEventLevel and LastEventRoom are only updated when a level or plain room win is
	/// recorded.
	/// </summary>
	public static GameEvent	LastEvent;
	public static int 		LastEventWorld;
	public static int 		LastEventLevel;
	public static int 		LastEventRoom;
	
	/// <summary>
	/// Holds an achievement id stored when world 1 level 0, 1 or 2 is completed; this class never
	/// clears it.
	/// </summary>
	public static string unlockAchievement = string.Empty;
	
	/// <summary>
	/// Only the world 1 key is checked, matching LoadSavedGame, which fails without that key.
	/// </summary>
	public static bool IsThereSavedGame()
	{
		return PlayerPrefs.HasKey(KEY_WORLD_1);
	}
	
	/// <summary>
	/// Deletes all three stored strings, then Reset clears memory so no stale progress remains
	/// until the next save.
	/// </summary>
	public static void EraseProgress()
	{
		PlayerPrefs.DeleteKey(KEY_WORLD_1);
		PlayerPrefs.DeleteKey(KEY_WORLD_2);
        PlayerPrefs.DeleteKey(KEY_WORLD_3);
		Reset();	
	}
	
	/// <summary>
	/// Loading first keeps existing best times; each room is then marked won and the result saved.
	/// With no save present, LoadSavedGame still runs Reset, so the arrays exist before the loops.
	/// </summary>
	public static void UnlockAll()
	{
		LoadSavedGame();
		
		for (int i = 0; i < LEVELS_PER_GAME; ++i)
		{
			for (int j = 0; j < GetRoomsPerLevel(0); ++j)
			{
				world1[i][j].won = true;
			}
		}
		for (int i = 0; i < BB_LEVELS_PER_GAME; ++i)
		{
			for (int j = 0; j < GetRoomsPerLevel(1); ++j)
			{
				world2[i][j].won = true;
			}
		}
		for (int i = 0; i < MAYA_LEVELS_PER_GAME; ++i)
		{
			for (int j = 0; j < GetRoomsPerLevel(2); ++j)
			{
				world3[i][j].won = true;
			}
		}		
		SaveGame();
	}
	
	/// <summary>
	/// Reset comes first so any room missing from the stored data keeps its fresh state. Returns
	/// false only when the world 1 key is absent; missing world 2 or 3 keys simply leave those
	/// worlds reset.
	/// </summary>
	public static bool LoadSavedGame()
	{
		//if we have a key...
		Reset();
		
		if (PlayerPrefs.HasKey(KEY_WORLD_1))
		{
			string levelData = PlayerPrefs.GetString(KEY_WORLD_1);
			// The world 1 string holds one group per level separated by ';', and each group one
			// entry per room separated by ','.
			string[] posLevel = levelData.Split(new char[] {';'}); //aqui separo cada room 
			
			for (int i = 0; i < posLevel.Length; ++i)
			{				
				// Example: the entry "142" gives won true, since its first character is not '0',
				// and timeLeft 42 from the remaining characters.
				string[] posRoom = posLevel[i].Split(new char[] {','});
				
				for (int j = 0; j < posRoom.Length; ++j)
				{
					//cada valor tiene el formato 0|1 -> 0 no ganado 1 ganado
					world1[i][j].won = (posRoom[j].Substring(0, 1) == "0")? false: true;
					//la cadena restante del valor es el tiempo que quedaba al ganar
	           		world1[i][j].timeLeft = System.Convert.ToInt32(posRoom[j].Substring(1,posRoom[j].Length-1));
				}
			}
		}
		else
		{
			Debug.Log("Try to load the World1 State but it is not present in the save game file.");
			return false;
		}
		
		//cargar w2
		if (PlayerPrefs.HasKey(KEY_WORLD_2))
		{
			// Worlds 2 and 3 use the same format with a single level, so their strings split into
			// one group.
			string levelData = PlayerPrefs.GetString(KEY_WORLD_2);
			string[] posLevel = levelData.Split(new char[] {';'}); //aqui separo cada room 
			
			for (int i = 0; i < posLevel.Length; ++i)
			{				
				string[] posRoom = posLevel[i].Split(new char[] {','});
				
				for (int j = 0; j < posRoom.Length; ++j)
				{
					//cada valor tiene el formato 0|1 -> 0 no ganado 1 ganado
					world2[i][j].won = (posRoom[j].Substring(0, 1) == "0")? false: true;
					//la cadena restante del valor es el tiempo que quedaba al ganar
	           		world2[i][j].timeLeft = System.Convert.ToInt32(posRoom[j].Substring(1,posRoom[j].Length-1));

				}
			}
		}
			
		//cargar w3
		if (PlayerPrefs.HasKey(KEY_WORLD_3))
		{
			string levelData = PlayerPrefs.GetString(KEY_WORLD_3);
			string[] posLevel = levelData.Split(new char[] {';'}); //aqui separo cada room 
			
			for (int i = 0; i < posLevel.Length; ++i)
			{				
				string[] posRoom = posLevel[i].Split(new char[] {','});
				
				for (int j = 0; j < posRoom.Length; ++j)
				{
					//cada valor tiene el formato 0|1 -> 0 no ganado 1 ganado
					world3[i][j].won = (posRoom[j].Substring(0, 1) == "0")? false: true;
					//la cadena restante del valor es el tiempo que quedaba al ganar
	           		world3[i][j].timeLeft = System.Convert.ToInt32(posRoom[j].Substring(1,posRoom[j].Length-1));

				}
			}
		}
		
		// Distinguishes a successful load from a fresh Reset, which leaves START_GAME.
		LastEvent = GameEvent.NONE;
		return true;
	}
	
	/// <summary>
	/// Each entry is the won digit followed by timeLeft, e.g. a won room with 42 left gives "142",
	/// an unwon room with 0 gives "00". Rooms are joined by ',' and world 1 levels by ';' with no
	/// trailing separator, so the splits in LoadSavedGame yield exactly the written entries. World
	/// 1 writes levels 0 to 2 and then level 3; worlds 2 and 3 write level 0 only.
	/// </summary>
	public static void SaveGame()
	{
		string data = string.Empty;
		//w1
		for (int i = 0; i < 3; ++i)
		{
			for (int j = 0; j < 9; ++j)
			{
				data += string.Format("{0}{1},", world1[i][j].won? "1" : "0", world1[i][j].timeLeft);
			}
			data += string.Format("{0}{1};", world1[i][9].won? "1" : "0", world1[i][9].timeLeft);
		}
		for (int j = 0; j < world1[3].Length - 1; ++j)
		{
			data += string.Format("{0}{1},", world1[3][j].won? "1" : "0", world1[3][j].timeLeft);
		}
		data += string.Format("{0}{1}", world1[3][9].won? "1" : "0", world1[3][9].timeLeft);
			
		PlayerPrefs.SetString(KEY_WORLD_1, data);
		
		//w2
		data = string.Empty;
		for (int j = 0; j < 9; ++j)
		{
			data += string.Format("{0}{1},", world2[0][j].won? "1" : "0", world2[0][j].timeLeft);
		}
		data += string.Format("{0}{1}", world2[0][9].won? "1" : "0", world2[0][9].timeLeft);
			
		PlayerPrefs.SetString(KEY_WORLD_2, data);
		
		//w3
		data = string.Empty;
		for (int j = 0; j < 9; ++j)
		{
			data += string.Format("{0}{1},", world3[0][j].won? "1" : "0", world3[0][j].timeLeft);
		}
		data += string.Format("{0}{1}", world3[0][9].won? "1" : "0", world3[0][9].timeLeft);
			
		PlayerPrefs.SetString(KEY_WORLD_3, data);
		
	}
	
	/// <summary>
	/// Allocates only while world 1 level 0 is still null, so repeated calls never wipe loaded
	/// progress.
	/// </summary>
	public static void InitIfNecessary()
	{
		if (world1[0] == null)
			Reset();
	}
	
	/// <summary>
	/// Replaces every entry with a new LevelInfo, discarding progress in memory but not what is
	/// stored in PlayerPrefs.
	/// </summary>
	public static void Reset()
	{		
		//por default desactivar todas las world, levels, rooms
		for (int i = 0; i < LEVELS_PER_GAME; ++i)
		{
			world1[i] = new LevelInfo[ROOMS_PER_LEVEL];
			for (int j = 0; j < ROOMS_PER_LEVEL; ++j)
			{
				world1[i][j] = new LevelInfo();
			}
		}
		
		for (int i = 0; i < BB_LEVELS_PER_GAME; ++i)
		{
			world2[i] = new LevelInfo[BB_ROOMS_PER_LEVEL];
			for (int j = 0; j < BB_ROOMS_PER_LEVEL; ++j)
			{
				world2[i][j] = new LevelInfo();
			}
		}
		for (int i = 0; i < MAYA_LEVELS_PER_GAME; ++i)
		{
			world3[i] = new LevelInfo[MAYA_ROOMS_PER_LEVEL];
			for (int j = 0; j < MAYA_ROOMS_PER_LEVEL; ++j)
			{
				world3[i][j] = new LevelInfo();
			}
		}
		
		LastEvent = GameEvent.START_GAME;
	}
	
	/// <summary>
	/// True when the level's last room (index 9) is won; an unallocated room entry counts as not
	/// won.
	/// </summary>
	public static bool IsPostcardUnlocked(int worldNum, int levelNum) //cuando ganas cualquier room 10
	{ 
		if (worldNum == 0)
		{
			if (world1[levelNum][9] == null)
				return false;
			return world1[levelNum][9].won;
		}
		else if (worldNum == 1)
		{
			if (world2[levelNum][9] == null)
				return false;
			return world2[levelNum][9].won;
		}
		else if (worldNum == 2)
		{
			if (world3[levelNum][9] == null)
				return false;
			return world3[levelNum][9].won;
		}
		return false;
	}
	
	/// <summary>
	/// Returns false and logs when nothing is allocated yet. World 1 is always open; world 2 needs
	/// room 9 of world 1's last level won, world 3 needs room 9 of world 2 level 0.
	/// </summary>
	public static bool IsWorldEnabled(int worldNum)
	{
		if (world1[0] == null)
		{
			Debug.Log("Should Reset");
			return false;
		}
		if (worldNum == WORLD1)
			return true;
		else if (worldNum == WORLD2)
			return world1[LEVELS_PER_GAME-1][9].won;
		else if (worldNum == WORLD3)
			return world2[0][9].won;

		return false;
	}
	
	/// <summary>
	/// Level 0 is open in each world; level n opens once room 9 of level n-1 is won. Unallocated
	/// levels report false.
	/// </summary>
	public static bool IsLevelEnabled(int worldNum, int levelNum)
	{
		if (worldNum == 0)
		{
			if (world1[levelNum] == null)
				return false;
			if (levelNum > 0)
				return world1[levelNum-1][9].won;
			
			return true;
		}
		else if (worldNum == 1)
		{
			if (world2[levelNum] == null)
				return false;
			if (levelNum > 0)
				return world2[levelNum-1][9].won;
			
			return true;
		}
		else if (worldNum == 2)
		{
			if (world3[levelNum] == null)
				return false;
			if (levelNum > 0)
				return world3[levelNum-1][9].won;
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Makes level levelNum reachable by setting the won flag of room 9 in the level before it and
	/// keeping the higher of the two times. Level 0 has no predecessor, so nothing changes for it.
	/// </summary>
	public static void SetLevelEnabled(int worldNum, int levelNum, bool val, int time)
	{
		if (worldNum == 0)
		{			
			if (levelNum > 0)
			{
				world1[levelNum-1][9].won = val;	
				if(time > world1[levelNum-1][9].timeLeft)
					world1[levelNum-1][9].timeLeft = time;
			}
		}
		else if (worldNum == 1)
		{
			
			if (levelNum > 0)
			{
				world2[levelNum-1][9].won = val;	
				if(time > world2[levelNum-1][9].timeLeft)
					world2[levelNum-1][9].timeLeft = time;
			}
		}
		else if (worldNum == 2)
		{
			if (levelNum > 0)
			{
				world3[levelNum-1][9].won = val;
				if(time > world3[levelNum-1][9].timeLeft)
					world3[levelNum-1][9].timeLeft = time;
			}
		}
	}
	
	/// <summary>
	/// Runs Reset lazily when the world is unallocated. Room r opens when room r-1 of the same
	/// level is won; room 0 of a later world 1 level opens when room 9 of the previous level is
	/// won, and room 0 in worlds 2 and 3 is always open.
	/// </summary>
	public static bool IsRoomUnLocked(int worldNum, int levelNum, int roomNum)
	{
		if (worldNum == 0)
		{
			if(world1[0] == null)
			{
				Debug.Log("Reset the game state");
				Reset();
			}

			if (roomNum == 0)
			{
				if (levelNum > 0)
					return world1[levelNum-1][9].won;
				
				return true;
			}
			
			// In the demo build, world 1 rooms beyond DEMOVERSION_LAST_LVL stay locked whatever
			// the progress.
			if (ConfigParams.DEMOVERSION && roomNum > ConfigParams.DEMOVERSION_LAST_LVL)
				return false;
				
			return world1[levelNum][roomNum-1].won;
		}
		else if (worldNum == 1)
		{
			if(world2[0] == null)
			{
				Debug.Log("Reset the game state");
				Reset();
			}
			if (roomNum == 0)
				return true;
				
			return world2[levelNum][roomNum-1].won;
		}
		else if (worldNum == 2)
		{
			if(world3[0] == null)
			{
				Debug.Log("Reset the game state");
				Reset();
			}
			
			if (roomNum == 0)
				return true;
				
			return world3[levelNum][roomNum-1].won;
		}
		return false;
	}
	
	/// <summary>
	/// Inverse of IsRoomUnLocked: writes the won flag that gates the given room. E.g. world 1,
	/// level 2, room 0 sets level 1 room 9, while room 5 sets room 4 of the same level. Ungated
	/// rooms leave everything unchanged.
	/// </summary>
	public static void SetRoomLockState(int worldNum, int levelNum, int roomNum, bool val)
	{
		if (worldNum == 0)
		{
			if (roomNum == 0)
			{
				if (levelNum > 0)
					world1[levelNum-1][9].won = val;
			}
			else
			{
				world1[levelNum][roomNum-1].won = val;
			}
		}
		else if (worldNum == 1)
		{
			if (roomNum > 0)
				world2[levelNum][roomNum-1].won = val;
		}
		else if (worldNum == 2)
		{
			if (roomNum > 0)
				world3[levelNum][roomNum-1].won = val;
		}
	}
	
	/// <summary>
	/// World 1 picks a name table by level; worlds 2 and 3 have one table each and ignore levelNum.
	/// Any unmatched world or world 1 level returns an empty string.
	/// </summary>
	public static string GetRoomName(int worldNum, int levelNum, int roomNum)
	{
		if (worldNum == 0 /*WORLD1*/)
		{
			if (levelNum == 0)
				return Levels.w1Levels[roomNum];
			else if (levelNum == 1)
				return Levels.w2Levels[roomNum];
			else if (levelNum == 2)
				return Levels.w3Levels[roomNum];
			else if (levelNum == 3)
				return Levels.w4Levels[roomNum];
		}
		else if (worldNum == 1)
		{
			return BuddyBoxLevels.bbLevels[roomNum];
		}
		else if (worldNum == 2)
		{
			return MayaLevels.mayaLevels[roomNum];
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Returns the highest enabled level by scanning down from the last, e.g. 2 when levels 0 to 2
	/// are open; 0 for an unknown world.
	/// </summary>
	public static int GetLastPlayedLevelNum(int worldNum)
	{
		if (worldNum == 0)
		{
			for (int i = 3; i >= 0; --i)
			{
				if (IsLevelEnabled(WORLD1, i))
					return i;
			}
		}
		else if (worldNum == 1)
		{
			for (int i = BB_LEVELS_PER_GAME-1 ; i >= 0; --i)
			{
				if (IsLevelEnabled(WORLD2, i))
					return i;
			}
		}
		else if (worldNum == 2)
		{
			for (int i = MAYA_LEVELS_PER_GAME-1 ; i >= 0; --i)
			{
				if (IsLevelEnabled(WORLD3, i))
					return i;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Scans rooms 8 down to 0 and returns one past the highest won room, the furthest room a win
	/// has opened, e.g. rooms 0 to 4 won gives 5. Room 9's own result is not read, and no wins
	/// gives 0.
	/// </summary>
	public static int GetLastUnlockRoom(int worldNum, int levelNum)
	{
		if (worldNum == 0)
		{
			for (int i = ROOMS_PER_LEVEL - 2; i >= 0; --i)
			{
				if (world1[levelNum][i].won)
					return i+1;
			}
		}
		else if (worldNum == 1)
		{
			for (int i = BB_ROOMS_PER_LEVEL - 2; i >= 0; --i)
			{
				if (world2[levelNum][i].won)
					return i+1;
			}			
		}
		else if (worldNum == 2)
		{
			for (int i = MAYA_ROOMS_PER_LEVEL - 2; i >= 0; --i)
			{
				if (world3[levelNum][i].won)
					return i+1;
			}			
		}
		
		return 0;
	}

	/// <summary>
	/// SaveGame runs for any world number, so an unknown world still rewrites the stored strings,
	/// unchanged.
	/// </summary>
	public static void SetWonRoom(int worldNum, int levelNum, int roomNum, int time)
	{
		switch (worldNum)
		{
			case GameState.WORLD1:
				SetWonRoom(world1, GameState.WORLD1, levelNum, roomNum, time, GameState.LEVELS_PER_GAME, GameState.ROOMS_PER_LEVEL);
				break;
			case GameState.WORLD2:
				SetWonRoom(world2, GameState.WORLD2, levelNum, roomNum, time, GameState.BB_LEVELS_PER_GAME, GameState.BB_ROOMS_PER_LEVEL);
				break;
			case GameState.WORLD3:
				SetWonRoom(world3, GameState.WORLD3, levelNum, roomNum, time, GameState.MAYA_LEVELS_PER_GAME, GameState.MAYA_ROOMS_PER_LEVEL);
				break;
		}
		
		GameState.SaveGame();
	}
	
	/// <summary>
	/// Classifies the win before marking it, since the first-time tests read the old won flag;
	/// setting won earlier would make every win look repeated.
	/// </summary>
	private static void SetWonRoom(LevelInfo[][] world,int worldNum, int levelNum, int roomNum, int time, int lvlPerGame, int roomsPerLevel)
	{
		// Game completion means the last room of world 1's last level, or the last room of any
		// level in worlds 2 and 3, so the level branch below only runs for world 1 levels 0 to 2.
		Debug.Log(string.Format("Set Won Room. lvl: {0} lvlPerGame: {1}", levelNum, lvlPerGame));
		
		//if we beat the last level
		if ((worldNum == GameState.WORLD1 && levelNum == lvlPerGame-1 &&
			roomNum == roomsPerLevel-1) ||
			((worldNum == GameState.WORLD2  || worldNum == GameState.WORLD3) &&
			roomNum == roomsPerLevel-1)
			)
		{			
			// ALWAYSFIRSTTIMEWIN forces the first-time event for game and level wins, but not for
			// plain room wins.
			if (!world[levelNum][roomNum].won || ConfigParams.ALWAYSFIRSTTIMEWIN)
				LastEvent = GameEvent.WON_THE_GAME_FOR_FIRST_TIME;
			else
				LastEvent = GameEvent.WON_THE_GAME_NOT_FIRST_TIME;
		}
		else if (roomNum == roomsPerLevel-1)//if the complete the level
		{			
			if (!world[levelNum][roomNum].won || ConfigParams.ALWAYSFIRSTTIMEWIN)
			{
				LastEvent = GameEvent.WON_A_LEVEL_FOR_FIRST_TIME;
				Debug.Log(string.Format("Won level: {0} for first time.", levelNum));
			}
			else
			{
				LastEvent = GameEvent.WON_A_LEVEL_NOT_FIRST_TIME;
				Debug.Log(string.Format("Won level: {0} not for first time.", levelNum));
			}
           
            switch (levelNum)
            {

                    case 0: GameState.unlockAchievement = "ACH01_RD";
                    break;

                    case 1: GameState.unlockAchievement = "ACH02_RD";
                    break;

                    case 2: GameState.unlockAchievement = "ACH03_RD";
                    break;
            
            }
			LastEventLevel = levelNum;
			LastEventRoom = roomNum;
			
			// Passing the next level number makes this re-mark room 9 of the level just won and
			// raise its stored time if the new one is higher.
			SetLevelEnabled(worldNum, levelNum+1, true, time);
		}
		else
		{
			if (!world[levelNum][roomNum].won)
			{
				LastEvent = GameEvent.WON_A_ROOM_FOR_FIRST_TIME;
				Debug.Log(string.Format("Won level: {0} for first time.", levelNum));
			}
			else
			{
				LastEvent = GameEvent.WON_A_ROOM_NOT_FIRST_TIME;
				Debug.Log(string.Format("Won level: {0} not for first time.", levelNum));
			}
				

			LastEventLevel = levelNum;
			LastEventRoom = roomNum;
		}
		
		// Higher timeLeft is better: the stored value only grows, e.g. stored 30 and new 25 keeps
		// 30.
		world[levelNum][roomNum].won = true;
		
		if (time > world[levelNum][roomNum].timeLeft)
		{
			world[levelNum][roomNum].timeLeft = time;
			Debug.Log("Time improved!");
		}
		
		// Scores are sums of stored timeLeft, read after the update so the new best time counts.
		int score = GetTimeLeftForLevel(worldNum, levelNum);
		int globalScore = GetScoreAll();
		Debug.Log( string.Format("Current Level Score: {0} Global score: {1}", score, globalScore));
		
		// Only in timed puzzle mode; each world 1 level, world 2 and world 3 has its own board id,
		// reported together with the global total under one shared id.
		if(GameMode.PuzzleTimed)
		{
			if(worldNum == 0 && levelNum == 0)
			{
				SolnoLio.ReportTwoScores("HSP_RD", score, "ALL_RD", globalScore);
			}
			else if(worldNum == 0 && levelNum == 1)
			{
				SolnoLio.ReportTwoScores("MAN_RD", score, "ALL_RD", globalScore);
			}
			else if(worldNum == 0 && levelNum == 2)
			{
				SolnoLio.ReportTwoScores("PRI_RD", score, "ALL_RD", globalScore);
			}
			else if(worldNum == 0 && levelNum == 3)
			{
				SolnoLio.ReportTwoScores("TES_RD", score, "ALL_RD", globalScore);
			}
			else if(worldNum == 1)
			{
				SolnoLio.ReportTwoScores("BOX_RD", score, "ALL_RD", globalScore);
			}
			else if(worldNum == 2)
			{
				SolnoLio.ReportTwoScores("MAY_RD", score, "ALL_RD", globalScore);
			}
		}
	}
	
	/// <summary>
	/// Unknown worlds give 0, which makes loops bounded by this value do nothing.
	/// </summary>
	public static int GetRoomsPerLevel(int worldNum)
	{		
		if (worldNum == WORLD1)
			return ROOMS_PER_LEVEL;
		if (worldNum == WORLD2)
			return BB_ROOMS_PER_LEVEL;	
		if (worldNum == WORLD3)
			return MAYA_ROOMS_PER_LEVEL;			
		return 0;
	}
		
	/// <summary>
	/// World 1 names are looked up with the level number added to ASYLUM_1_NAME; worlds 2 and 3
	/// have one fixed name each, and unknown worlds give an empty string.
	/// </summary>
	public static string GetAsylumName(int worldNum, int lvlNum)
	{		
		if (worldNum == WORLD1)
			return Strings.Get(StringConsts.ASYLUM_1_NAME + lvlNum);			

		if (worldNum == WORLD2)
			return Strings.Get(StringConsts.ASYLUM_5_NAME);	

		if (worldNum == WORLD3)
			return Strings.Get(StringConsts.ASYLUM_6_NAME);				
		return string.Empty;
	}


	/// <summary>
	/// A level counts as won when its last room is won, the same test that unlocks its postcard.
	/// </summary>
	public static bool IsLevelWon(int worldNum, int lvlNum)
	{
		return IsPostcardUnlocked(worldNum, lvlNum);
	}

	/// <summary>
	/// Reads the room held in NowPlaying; unlike the overload below, an unknown world gives -1
	/// rather than 0.
	/// </summary>
	public static int GetTimeLeft()
	{
		int world = NowPlaying.worldNum;
		int level = NowPlaying.levelNum;
		int room = NowPlaying.roomNum;
		
		if (world == WORLD1)
			return world1[level][room].timeLeft;
		else if (world == WORLD2)
			return world2[level][room].timeLeft;
		else if (world == WORLD3)
			return world3[level][room].timeLeft;
		return -1;
	}
	
	public static int GetTimeLeft(int worldNum, int levelNum, int roomNum)
	{
		if (worldNum == WORLD1)
			return world1[levelNum][roomNum].timeLeft;
		else if (worldNum == WORLD2)
			return world2[levelNum][roomNum].timeLeft;
		else if (worldNum == WORLD3)
			return world3[levelNum][roomNum].timeLeft;
		return 0;
	}
	
	/// <summary>
	/// Adds timeLeft over ten rooms, e.g. 30 and 45 with every other room at 0 gives 75; unknown
	/// worlds give 0.
	/// </summary>
	public static int GetTimeLeftForLevel(int worldNum, int levelNum)
	{
		int total = 0;
		if (worldNum == WORLD1)
		{
			for (int r = 0; r < ROOMS_PER_LEVEL; ++r)
			{
				total += GetTimeLeft(worldNum, levelNum, r);
			}
		}
		else if (worldNum == WORLD2)
		{
			for (int r = 0; r < ROOMS_PER_LEVEL; ++r)
			{
				total += GetTimeLeft(worldNum, levelNum, r);
			}
		}
		else if (worldNum == WORLD3)
		{
			for (int r = 0; r < ROOMS_PER_LEVEL; ++r)
			{
				total += GetTimeLeft(worldNum, levelNum, r);
			}
		}
		return total;
	}
	
	/// <summary>
	/// Global score: the four world 1 levels plus level 0 of worlds 2 and 3.
	/// </summary>
	public static int GetScoreAll()
	{
		int l1 = GetTimeLeftForLevel(WORLD1,0);
		int l2 = GetTimeLeftForLevel(WORLD1,1);
		int l3 = GetTimeLeftForLevel(WORLD1,2);
		int l4 = GetTimeLeftForLevel(WORLD1,3);	
		int bb = GetTimeLeftForLevel(WORLD2,0);
		int mm = GetTimeLeftForLevel(WORLD3,0);
		
		return l1+l2+l3+l4+bb+mm;
	}
}
