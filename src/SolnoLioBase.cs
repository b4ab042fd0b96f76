/*
 * The calls SolnoLio makes on a social backend that SolnoLioFactory supplies. Each
 * SolnoLioCommandResult callback reports a command, whether it finished well, and an error text,
 * and the data a load brings is read afterwards through GetAchievements and GetScoreData.
 */
using System.Collections.Generic;
using UnityEngine;

public interface SolnoLioBase
{
	bool IsSocialNetworkServiceAvailable();
	void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut);
	bool IsPlayerAuthenticated();
	string GetPlayerName();
	bool IsWaitingResponse();
	void ResetAchievements();
	void OpenDashboard(SolnoLioSimpleDelegate onClosed);
	void OpenAchievements();
	void LoadAchievements(SolnoLioCommandResult onCmdResult);
	Dictionary<string, SolnoLioAchievementInfo> GetAchievements();
	void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult);
	bool HasAchievement(string id);
	void OpenLeaderboards();
	void ReportScore(int score, string categoryId, SolnoLioCommandResult onCmdResult);
	void GetScore(SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult);
	void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult);
	void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, int fromRange, int count, SolnoLioCommandResult onCmdResult);
	/// <summary>
	/// SolnoLio.GetScore reads this inside the load's callback, so it holds that load's result.
	/// </summary>
	List<SolnoLioLeaderboardItem> GetScoreData();
}
