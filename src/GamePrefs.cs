/*
 * Copies game settings between PlayerPrefs and the static ConfigParams and GameMode fields.
 * LoadPrefs reads them and SavePrefs writes them back under the same keys, with each boolean
 * stored as 1 or 0.
 */
using UnityEngine;

public class GamePrefs
{
	/// <summary>
	/// With no saved values every volume is 1, timed mode and dialogues are on and the game speed
	/// is fast.
	/// </summary>
	public static void LoadPrefs()
	{
		ConfigParams.masterVolume = PlayerPrefs.GetFloat("mastervolume", 1f);
		ConfigParams.fxVolume = PlayerPrefs.GetFloat("fxVolume", 1f);
		ConfigParams.musicVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
		ConfigParams.backgroundVolume = PlayerPrefs.GetFloat("backgroundVolume", 1f);
		ConfigParams.gameDialogues = (PlayerPrefs.GetInt("gameDialogues", 1) == 1);
		ConfigParams.gameSpeedNormal = (PlayerPrefs.GetInt("gameSpeedNormal", 0) == 1);
		// HasKey separates a missing key, which means timed, from a stored value; any stored value
		// other than 1 reads as untimed.
		if (PlayerPrefs.HasKey("TIMEDMODE"))
		{
			GameMode.PuzzleTimed = (PlayerPrefs.GetInt("TIMEDMODE") == 1);
		}
		else
		{
			GameMode.PuzzleTimed = true;
		}
	}

	public static void SavePrefs()
	{
		// Volumes are written as they are, with no clamping, so LoadPrefs returns whatever was
		// saved.
		PlayerPrefs.SetFloat("mastervolume", ConfigParams.masterVolume);
		PlayerPrefs.SetFloat("fxVolume", ConfigParams.fxVolume);
		PlayerPrefs.SetFloat("musicVolume", ConfigParams.musicVolume);
		PlayerPrefs.SetFloat("backgroundVolume", ConfigParams.backgroundVolume);
		PlayerPrefs.SetInt("gameDialogues", ConfigParams._gameDialogues ? 1 : 0);
		PlayerPrefs.SetInt("gameSpeedNormal", ConfigParams.gameSpeedNormal ? 1 : 0);
		if (GameMode.PuzzleTimed)
		{
			PlayerPrefs.SetInt("TIMEDMODE", 1);
		}
		else
		{
			PlayerPrefs.SetInt("TIMEDMODE", 0);
		}
	}
}
