/*
 * Maps level names to score thresholds and builds the map lazily on first lookup. Init fills a
 * Hashtable with ten entries from each of six name arrays, each value derived from one gold time
 * through LevelScoreInfo. GetLevelScoreInfo returns the entry or the shared default.
 */
using System;
using System.Collections;

public class LevelScoreInfoDic{

	/// <summary>
	/// Null until Init runs; calling Init again replaces the whole table.
	/// </summary>
	public static Hashtable levels;
	public static void Init(){
		// Hashtable.Add throws on a repeated key, so every name across the six arrays must differ,
		// and each array needs at least ten entries.
		levels = new Hashtable();
		// world 1
		levels.Add(Levels.w1Levels[0], new LevelScoreInfo(0));
		// The entry just above uses gold time 0, which gives 0 for all three scores. Gold time 10
		// here gives 40, 20 and 30.
		levels.Add(Levels.w1Levels[1], new LevelScoreInfo(10));
		levels.Add(Levels.w1Levels[2], new LevelScoreInfo(10));
		levels.Add(Levels.w1Levels[3], new LevelScoreInfo(15));
		levels.Add(Levels.w1Levels[4], new LevelScoreInfo(25));
		levels.Add(Levels.w1Levels[5], new LevelScoreInfo(25));
		levels.Add(Levels.w1Levels[6], new LevelScoreInfo(30));
		levels.Add(Levels.w1Levels[7], new LevelScoreInfo(50));
		levels.Add(Levels.w1Levels[8], new LevelScoreInfo(25));
		levels.Add(Levels.w1Levels[9], new LevelScoreInfo(40));

		// world 2
		levels.Add(Levels.w2Levels[0], new LevelScoreInfo(20));
		levels.Add(Levels.w2Levels[1], new LevelScoreInfo(25));
		// Gold time 50 gives StartScore 200, SilverScore 100 and GoldScore 150.
		levels.Add(Levels.w2Levels[2], new LevelScoreInfo(50));
		levels.Add(Levels.w2Levels[3], new LevelScoreInfo(30));
		levels.Add(Levels.w2Levels[4], new LevelScoreInfo(60));
		levels.Add(Levels.w2Levels[5], new LevelScoreInfo(30));
		levels.Add(Levels.w2Levels[6], new LevelScoreInfo(40));
		levels.Add(Levels.w2Levels[7], new LevelScoreInfo(25));
		levels.Add(Levels.w2Levels[8], new LevelScoreInfo(50));
		levels.Add(Levels.w2Levels[9], new LevelScoreInfo(25));
		
		// world 3
		levels.Add(Levels.w3Levels[0], new LevelScoreInfo(35));
		levels.Add(Levels.w3Levels[1], new LevelScoreInfo(65));
		levels.Add(Levels.w3Levels[2], new LevelScoreInfo(45));
		levels.Add(Levels.w3Levels[3], new LevelScoreInfo(25));
		levels.Add(Levels.w3Levels[4], new LevelScoreInfo(40));
		levels.Add(Levels.w3Levels[5], new LevelScoreInfo(50));
		levels.Add(Levels.w3Levels[6], new LevelScoreInfo(60));
		levels.Add(Levels.w3Levels[7], new LevelScoreInfo(65));
		levels.Add(Levels.w3Levels[8], new LevelScoreInfo(35));
		levels.Add(Levels.w3Levels[9], new LevelScoreInfo(100));


		// world 4
		levels.Add(Levels.w4Levels[0], new LevelScoreInfo(75));
		levels.Add(Levels.w4Levels[1], new LevelScoreInfo(45));
		levels.Add(Levels.w4Levels[2], new LevelScoreInfo(50));
		levels.Add(Levels.w4Levels[3], new LevelScoreInfo(30));
		levels.Add(Levels.w4Levels[4], new LevelScoreInfo(30));
		levels.Add(Levels.w4Levels[5], new LevelScoreInfo(50));
		levels.Add(Levels.w4Levels[6], new LevelScoreInfo(55));
		levels.Add(Levels.w4Levels[7], new LevelScoreInfo(55));
		levels.Add(Levels.w4Levels[8], new LevelScoreInfo(60));
		levels.Add(Levels.w4Levels[9], new LevelScoreInfo(60));
		
		// buddybox world
		levels.Add(BuddyBoxLevels.bbLevels[0], new LevelScoreInfo(10));
		levels.Add(BuddyBoxLevels.bbLevels[1], new LevelScoreInfo(25));
		levels.Add(BuddyBoxLevels.bbLevels[2], new LevelScoreInfo(25));
		levels.Add(BuddyBoxLevels.bbLevels[3], new LevelScoreInfo(45));
		levels.Add(BuddyBoxLevels.bbLevels[4], new LevelScoreInfo(50));
		levels.Add(BuddyBoxLevels.bbLevels[5], new LevelScoreInfo(65));
		levels.Add(BuddyBoxLevels.bbLevels[6], new LevelScoreInfo(65));
		levels.Add(BuddyBoxLevels.bbLevels[7], new LevelScoreInfo(75));
		levels.Add(BuddyBoxLevels.bbLevels[8], new LevelScoreInfo(75));
		// This is the largest gold time in the table: 180 gives 720, 360 and 540.
		levels.Add(BuddyBoxLevels.bbLevels[9], new LevelScoreInfo(180));
		
		// Temple world
		levels.Add(MayaLevels.mayaLevels[0], new LevelScoreInfo(20));
		levels.Add(MayaLevels.mayaLevels[1], new LevelScoreInfo(100));
		levels.Add(MayaLevels.mayaLevels[2], new LevelScoreInfo(85));
		levels.Add(MayaLevels.mayaLevels[3], new LevelScoreInfo(55));
		levels.Add(MayaLevels.mayaLevels[4], new LevelScoreInfo(120));
		levels.Add(MayaLevels.mayaLevels[5], new LevelScoreInfo(65));
		levels.Add(MayaLevels.mayaLevels[6], new LevelScoreInfo(100));
		levels.Add(MayaLevels.mayaLevels[7], new LevelScoreInfo(90));
		levels.Add(MayaLevels.mayaLevels[8], new LevelScoreInfo(120));
		levels.Add(MayaLevels.mayaLevels[9], new LevelScoreInfo(100));
	}

	/// <summary>
	/// Unknown names get LevelScoreInfo.Default, which is the same object for every caller, so
	/// changing its fields changes them for all callers. A null name makes ContainsKey throw.
	/// </summary>
	public static LevelScoreInfo GetLevelScoreInfo(String levelName){
		if(levels==null){
			Init();
		}
		if(levels.ContainsKey(levelName)){
			return (LevelScoreInfo)levels[levelName];
		}else{
			return LevelScoreInfo.Default;
		}
	}
}
