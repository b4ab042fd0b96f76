using UnityEngine;

public class GameLeaderboards : MonoBehaviour
{
	private static string[] leaderboardIds = { "ALL_RD", "HSP_RD", "MAN_RD", "PRI_RD", "TES_RD", "BOX_RD", "MAY_RD" };

	/// <summary>
	/// The OpenFeint id of a leaderboard: its place in the list above, counted from 1; 0 for an
	/// unknown id.
	/// </summary>
	public static int GetLeaderboardNumericId(string id)
	{
		return System.Array.IndexOf(leaderboardIds, id) + 1;
	}
}
