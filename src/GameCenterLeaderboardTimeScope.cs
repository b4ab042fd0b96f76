/*
 * Numbered differently from SolnoLioTimeScope: here Today is 0 and AllTime is 2.
 */
using UnityEngine;

public enum GameCenterLeaderboardTimeScope : int {
	Today = 0,
	Week = 1,
	AllTime = 2
}
