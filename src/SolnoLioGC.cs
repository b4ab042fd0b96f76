/*
 * Maps each SolnoLioBase call onto the engine's Social API and GameCenterPlatform through one
 * shared instance from GetInstance. Loads, unlocks and score reports set isWaitingResponse before
 * starting and clear it just before calling back. Loaded achievements and leaderboard rows are
 * kept in fields that GetAchievements and GetScoreData hand out afterwards. Achievements are
 * filled both by a full load and by each accepted unlock, so HasAchievement reflects both without
 * another load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

/// <summary>
/// The GameCenter backend, on the engine's Social API.
/// </summary>
public class SolnoLioGC : SolnoLioBase
{
	/// <summary>
	/// Created on the first GetInstance call and shared by every later one.
	/// </summary>
	private static SolnoLioGC instance;

	/// <summary>
	/// Null until a load or an accepted unlock, and again after a reset; keyed by achievement id.
	/// </summary>
	private Dictionary<string, SolnoLioAchievementInfo> achievements;
	/// <summary>
	/// Replaced as a whole by each finished score load, so it holds only the latest query's rows.
	/// </summary>
	private List<SolnoLioLeaderboardItem> leaderboardData;
	private bool isWaitingResponse;

	public static SolnoLioGC GetInstance()
	{
		if (instance == null)
		{
			instance = new SolnoLioGC();
		}
		return instance;
	}

	public bool IsSocialNetworkServiceAvailable()
	{
		return true;
	}

	/// <summary>
	/// GameCenter needs no game info; logouts are not reported.
	/// </summary>
	public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
	{
		Social.localUser.Authenticate(delegate(bool ok)
		{
			onCmdResult(SolnoLioCommand.LOGIN, ok, ok ? string.Empty : "Authentication failed");
		});
	}

	public bool IsPlayerAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	public string GetPlayerName()
	{
		return Social.localUser.userName;
	}

	public bool IsWaitingResponse()
	{
		return isWaitingResponse;
	}

	public void ResetAchievements()
	{
		// Dropped here before the server answers, so HasAchievement turns false at once.
		achievements = null;
		GameCenterPlatform.ResetAllAchievements(delegate(bool ok)
		{
			Debug.Log("GameCenter achievements reset: " + ok);
		});
	}

	/// <summary>
	/// GameCenter's own screen tells nothing when it closes, so onClosed is not called.
	/// </summary>
	public void OpenDashboard(SolnoLioSimpleDelegate onClosed)
	{
		Social.ShowAchievementsUI();
	}

	public void OpenAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void LoadAchievements(SolnoLioCommandResult onCmdResult)
	{
		isWaitingResponse = true;
		Social.LoadAchievements(delegate(IAchievement[] loaded)
		{
			// Rebuilt on each load, so an achievement the server no longer returns is not kept;
			// the engine's callback carries no success flag, so the load is always reported as
			// finished.
			achievements = new Dictionary<string, SolnoLioAchievementInfo>();
			foreach (IAchievement a in loaded)
			{
				achievements[a.id] = new SolnoLioAchievementInfo(a.id, a.hidden, a.completed, a.lastReportedDate, (float)a.percentCompleted);
			}
			isWaitingResponse = false;
			onCmdResult(SolnoLioCommand.LOAD_ACHIEVEMENTS, true, string.Empty);
		});
	}

	public Dictionary<string, SolnoLioAchievementInfo> GetAchievements()
	{
		return achievements;
	}

	public void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult)
	{
		isWaitingResponse = true;
		Social.ReportProgress(id, 100.0, delegate(bool ok)
		{
			if (ok)
			{
				if (achievements == null)
				{
					achievements = new Dictionary<string, SolnoLioAchievementInfo>();
				}
				// Recorded only after the server accepts the report, with the current time and
				// full progress.
				achievements[id] = new SolnoLioAchievementInfo(id, false, true, System.DateTime.Now, 100f);
			}
			isWaitingResponse = false;
			onCmdResult(SolnoLioCommand.REPORT_ACHIEVEMENT, ok, ok ? string.Empty : "Unknown");
		});
	}

	public bool HasAchievement(string id)
	{
		// False for an id not loaded or unlocked in this run, whatever the server holds.
		return achievements != null && achievements.ContainsKey(id) && achievements[id].completed;
	}

	public void OpenLeaderboards()
	{
		Social.ShowLeaderboardUI();
	}

	public void ReportScore(int score, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		isWaitingResponse = true;
		Social.ReportScore(score, categoryId, delegate(bool ok)
		{
			isWaitingResponse = false;
			onCmdResult(SolnoLioCommand.REPORT_SCORE, ok, ok ? string.Empty : "Unknown");
		});
	}

	public void GetScore(SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		GetScore(false, timeScope, categoryId, onCmdResult);
	}

	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		// Asks for the first ten ranks.
		GetScore(onlyFriends, timeScope, categoryId, 1, 10, onCmdResult);
	}

	/// <summary>
	/// Loads the scores, then the players behind them for their names and friendship. The time
	/// scope is mapped by name: the engine's TimeScope is numbered differently.
	/// </summary>
	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, int fromRange, int count, SolnoLioCommandResult onCmdResult)
	{
		isWaitingResponse = true;
		ILeaderboard board = Social.CreateLeaderboard();
		board.id = categoryId;
		board.userScope = onlyFriends ? UserScope.FriendsOnly : UserScope.Global;
		// Enum.Parse throws ArgumentException for a name that TimeScope lacks.
		board.timeScope = (TimeScope)System.Enum.Parse(typeof(TimeScope), timeScope.ToString());
		// Example: fromRange 11 and count 10 ask for ranks 11 to 20.
		board.range = new Range(fromRange, count);
		board.LoadScores(delegate(bool ok)
		{
			IScore[] scores = board.scores;
			string[] userIds = new string[scores.Length];
			for (int i = 0; i < scores.Length; i++)
			{
				userIds[i] = scores[i].userID;
			}
			// The names come from a second request made with the user ids in score order.
			Social.LoadUsers(userIds, delegate(IUserProfile[] users)
			{
				leaderboardData = new List<SolnoLioLeaderboardItem>();
				foreach (IScore s in scores)
				{
					// Matched by id, not by position; a score whose player is not returned keeps
					// the user id as its name and counts as no friend.
					IUserProfile user = System.Array.Find(users, delegate(IUserProfile u) { return u.id == s.userID; });
					leaderboardData.Add(new SolnoLioLeaderboardItem(s.rank, user != null ? user.userName : s.userID, s.userID,
						user != null && user.isFriend, (int)s.value, s.leaderboardID, s.date));
				}
				// Cleared only after both requests have answered; the ok of the score load is what
				// gets reported.
				isWaitingResponse = false;
				onCmdResult(SolnoLioCommand.LOAD_SCORES, ok, ok ? string.Empty : "Unknown");
			});
		});
	}

	public List<SolnoLioLeaderboardItem> GetScoreData()
	{
		return leaderboardData;
	}
}
