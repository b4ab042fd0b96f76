using UnityEngine;

public class GameAchievements : MonoBehaviour
{
	private static string[] achievementIds = { "ACH01_RD", "ACH02_RD", "ACH03_RD", "ACH04_RD", "ACH05_RD", "ACH06_RD" };

	/// <summary>
	/// The OpenFeint id of an achievement: its place in the list above, counted from 1; 0 for an
	/// unknown id.
	/// </summary>
	public static int GetAchievementNumericId(string id)
	{
		return System.Array.IndexOf(achievementIds, id) + 1;
	}
}
