/*
 * Holds global settings as static fields and picks a screen-size variant of each scene name.
 * Screen width decides the class: under 600 is LD, 600 to 899 is AndroidRD, and anything else
 * falls to the HD branch of the scene getters, including widths 900 to 1000 that ScreenIsHD itself
 * rejects. GetLanguage must run before language is used to load strings, as GameInitializer does.
 */
using UnityEngine;

public class ConfigParams{
	public const string VERSION = "1.1.1";
	public static bool UNLOCKALL = false;
	public static bool FACEBOOK = false;
	/// <summary>
	/// Read by GameManager at level start: true sets the player speed to 150, false sets it to 300.
	/// </summary>
	public static bool gameSpeedNormal = false;
	
	static public bool DEMOVERSION = true;
	static public int DEMOVERSION_LAST_LVL = 5;
	static public bool ALWAYSFIRSTTIMEWIN = true;

	static public float masterVolume = 1f;
	static public float fxVolume = 1f;
	static public float musicVolume = 1;
	static public float backgroundVolume = 1;
	static public bool useGameMusic = true;
	/// <summary>
	/// Stored choice behind gameDialogues; reading this field skips the forced-on scenes that the
	/// property adds.
	/// </summary>
	static public bool _gameDialogues = true;
	static public string language = "en";
	static public string appStoreURL = "http://itunes.apple.com/us/app/psychoban/id378692853";
	private static string defLanguage = "en";
	public static string FullGameInApp = "com.telvenia.psychoban.fullgame";

	/// <summary>
	/// Keeps only es or en from the stored PSYCHOLANG preference; any other stored value, or none,
	/// gives defLanguage.
	/// </summary>
	public static void GetLanguage(){
		language = PlayerPrefs.GetString("PSYCHOLANG");
		if(language != "es" && language != "en"){
			language = defLanguage;
		}
	}

	public static bool ScreenIsLD(){
		return Screen.width < 600;
	}
	public static bool ScreenIsAndroidRD(){
		return Screen.width >= 600 && Screen.width < 900;
	}
	public static bool ScreenIsHD(){
		return Screen.width > 1000;
	}
	public static bool ScreenIsIPhone4(){
		return Screen.height == 640;
	}
	/// <summary>
	/// Width above 1000 with height exactly 600, so every such screen also counts as HD.
	/// </summary>
	public static bool ScreenIsAndroidTablet(){
		return Screen.width > 1000 && Screen.height == 600;
	}

	public static string SceneMainMenu{
		get{
			// Example: a 960 px wide screen fails both the LD and AndroidRD tests and gets
			// SceneMenuHD.
			if(ScreenIsLD()){
				return "SceneMenu";
			}else if(ScreenIsAndroidRD()){
				return "SceneMenuAndroid";
			}else{
				return "SceneMenuHD";
			}
		}
	}

	public static string SceneCredits{
		get{
			if(ScreenIsLD()){
				return "SceneCredits";
			}else if(ScreenIsAndroidRD()){
				return "SceneCreditsAndroid";
			}else{
				return "SceneCreditsHD";
			}
		}
	}

	public static string SceneExtras{
		get{
			if(ScreenIsLD()){
				return "SceneExtras";
			}else if(ScreenIsAndroidRD()){
				return "SceneExtrasAndroid";
			}else{
				return "SceneExtrasHD";
			}
		}
	}

	/// <summary>
	/// There is no LD branch here, so screens under 600 px wide also get SceneHowToPlayHD.
	/// </summary>
	public static string SceneHowToPlay{
		get{
			if(ScreenIsAndroidRD()){
				return "SceneHowToPlayAndroid";
			}else{
				return "SceneHowToPlayHD";
			}
		}
	}

	public static string SceneOptions{
		get{
			if(ScreenIsLD()){
				return "SceneOptions";
			}else if(ScreenIsAndroidRD()){
				return "SceneOptionsAndroid";
			}else{
				return "SceneOptionsHD";
			}
		}
	}

	public static string SceneLevelSelect{
		get{
			if(ScreenIsLD()){
				return "SceneLevelSelect3D";
			}else if(ScreenIsAndroidRD()){
				return "SceneLevelSelect3DAndroid";
			}else{
				return "SceneLevelSelect3DHD";
			}
		}
	}

	public static string SceneMoreGames{
		get{
			if(ScreenIsLD()){
				return "SceneMoreGames";
			}else if(ScreenIsAndroidRD()){
				return "SceneMoreGamesAndroid";
			}else{
				return "SceneMoreGamesHD";
			}
		}
	}

	public static string SceneAchievements{
		get{
			if(ScreenIsLD()){
				return "SceneAchievements";
			}else if(ScreenIsAndroidRD()){
				return "SceneAchievementsAndroid";
			}else{
				return "SceneAchievementsHD";
			}
		}
	}

	public static string SceneLevelWin{
		get{
			if(ScreenIsLD()){
				return "SceneWinLevelLD";
			}else if(ScreenIsAndroidRD()){
				return "SceneWinLevelAndroid";
			}else{
				return "SceneWinLevelHD";
			}
		}
	}

	public static string SceneBuddyBoxWin{
		get{
			if(ScreenIsLD()){
				return "SceneBuddyBoxWinLD";
			}else if(ScreenIsAndroidRD()){
				return "SceneBuddyBoxWinAndroid";
			}else{
				return "SceneBuddyBoxWin";
			}
		}
	}

	public static string SceneTempleWin{
		get{
			if(ScreenIsLD()){
				return "SceneTempleWinLD";
			}else if(ScreenIsAndroidRD()){
				return "SceneTempleWinAndroid";
			}else{
				return "SceneTempleWin";
			}
		}
	}
	
	public static string SceneBuyFullGame{
		get{
			return "SceneBuyFullVersion";
		}
	}

	/// <summary>
	/// Setting it only stores the choice, so a false value still reads true in the scenes named
	/// below.
	/// </summary>
	public static bool gameDialogues{
		get{
			// Dialogues always show in Level1-1 and in the area-complete cutscene, which go on
			// through them, whatever the stored setting is.
			return Application.loadedLevelName == "Level1-1" || Application.loadedLevelName == SceneLevelWin || _gameDialogues;
		}
		set{
			_gameDialogues = value;
		}
	}
}
