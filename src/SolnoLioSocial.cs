/*
 * Shared enums for a time scope, a backend and commands; SolnoLioCommand counts from LOGIN = 0 to
 * LOAD_SCORES = 7.
 */
using UnityEngine;

public enum SolnoLioTimeScope {
	AllTime = 0,
	Today = 1,
	Week = 2
}

public enum SolnoLioBackend : int {
	NONE = 0,
	GAMECENTER = 1,
	OPENFEINT = 2
}

public enum SolnoLioCommand : int {
	LOGIN = 0,
	REPORT_ACHIEVEMENT,
	RESET_ACHIEVEMENTS,
	LOAD_ACHIEVEMENTS,
	LOAD_ACHIEVEMENTS_MD,
	LOAD_LEADERBOARDS_CATS,
	REPORT_SCORE,
	LOAD_SCORES
}
