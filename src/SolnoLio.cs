using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's way to its social service: each call goes to the backend SolnoLioFactory gives.
/// Unlocked achievements are also kept in PlayerPrefs, so they show in a later run. Unlocks and
/// scores go to the backend one at a time, since the OpenFeint listener keeps one pending result.
/// </summary>
public static class SolnoLio
{
	public enum InitState
	{
		NOT_STARTED,
		LOGGING_IN,
		INITIAL_HANDSHAKE_DONE
	}

	private const string KEY_ACHIEVEMENTS = "SolnoLioAchievements";

	// Consent to use the network; MainMenu's consent dialog sets it.
	public static bool Enable = true;

	private static SolnoLioBase backend;
	private static InitState status = InitState.NOT_STARTED;
	private static SolnoLioStatusGUI statusGUI;
	private static Queue<SolnoLioSimpleDelegate> commands = new Queue<SolnoLioSimpleDelegate>();
	private static bool isWaitingCommand;

	public static InitState GetStatus()
	{
		return status;
	}

	public static bool IsOnline()
	{
		return Enable && backend != null && backend.IsPlayerAuthenticated();
	}

	public static bool IsSocialNetworkServiceAvailable()
	{
		return backend != null && backend.IsSocialNetworkServiceAvailable();
	}

	/// <summary>
	/// Signs in once; a later call while signing in or signed in does nothing.
	/// </summary>
	public static void Login(SolnoLioBackend be, GameInfo gameInfo, GameAchievements achievements, GameLeaderboards leaderboards, SolnoLioStatusGUI statusGUI)
	{
		if (!Enable || status != InitState.NOT_STARTED)
			return;

		backend = SolnoLioFactory.GetInstance(be);
		if (backend == null)
			return;

		SolnoLio.statusGUI = statusGUI;
		status = InitState.LOGGING_IN;
		backend.AuthenticatePlayer(gameInfo != null ? gameInfo.GetGameInfo() : null, onLogin, onLogout);
	}

	/// <summary>
	/// Sends the next waiting unlock or score once the one before it has been answered.
	/// </summary>
	public static void Update()
	{
		if (!isWaitingCommand && commands.Count > 0 && status == InitState.INITIAL_HANDSHAKE_DONE && IsOnline())
		{
			isWaitingCommand = true;
			commands.Dequeue()();
		}
	}

	public static bool HasAchievement(string id)
	{
		return System.Array.IndexOf(PlayerPrefs.GetString(KEY_ACHIEVEMENTS).Split(','), id) >= 0;
	}

	/// <summary>
	/// True only when the achievement was not unlocked before; then the message is shown.
	/// </summary>
	public static bool UnlockAchievement(string id, StringConsts message)
	{
		if (HasAchievement(id))
			return false;

		keepAchievement(id);
		commands.Enqueue(delegate { backend.UnlockAchievement(id, onCommandResult); });
		if (statusGUI != null)
			statusGUI.Show(message);
		return true;
	}

	public static void ReportTwoScores(string category1, int score1, string category2, int score2)
	{
		commands.Enqueue(delegate { backend.ReportScore(score1, category1, onCommandResult); });
		commands.Enqueue(delegate { backend.ReportScore(score2, category2, onCommandResult); });
	}

	public static void GetScore(bool friendsOnly, SolnoLioTimeScope timeScope, string category, int fromRank, int count, dlgGetScoreResult done)
	{
		backend.GetScore(friendsOnly, timeScope, category, fromRank, count, delegate(SolnoLioCommand cmd, bool finishOk, string error)
		{
			done(backend.GetScoreData(), finishOk, error);
		});
	}

	public static string GetPlayerName()
	{
		return backend != null ? backend.GetPlayerName() : string.Empty;
	}

	public static void OpenDashboard(SolnoLioSimpleDelegate onClosed)
	{
		if (IsOnline())
			backend.OpenDashboard(onClosed);
	}

	public static void OpenLeaderboards()
	{
		backend.OpenLeaderboards();
	}

	public static void ResetAchievements()
	{
		PlayerPrefs.DeleteKey(KEY_ACHIEVEMENTS);
		if (backend != null)
			backend.ResetAchievements();
	}

	private static void keepAchievement(string id)
	{
		PlayerPrefs.SetString(KEY_ACHIEVEMENTS, PlayerPrefs.GetString(KEY_ACHIEVEMENTS) + id + ",");
	}

	/// <summary>
	/// The handshake is done once the player is signed in; achievements the backend already holds
	/// are kept too when it answers (SolnoLioOF never does).
	/// </summary>
	private static void onLogin(SolnoLioCommand cmd, bool finishOk, string error)
	{
		Debug.Log(string.Format("SolnoLio login: {0} error: {1}", finishOk, error));
		if (!finishOk)
		{
			status = InitState.NOT_STARTED;
			return;
		}

		status = InitState.INITIAL_HANDSHAKE_DONE;
		backend.LoadAchievements(onAchievementsLoaded);
	}

	private static void onLogout(SolnoLioCommand cmd, bool finishOk, string error)
	{
		status = InitState.NOT_STARTED;
	}

	private static void onAchievementsLoaded(SolnoLioCommand cmd, bool finishOk, string error)
	{
		Dictionary<string, SolnoLioAchievementInfo> loaded = backend.GetAchievements();
		if (!finishOk || loaded == null)
			return;

		foreach (SolnoLioAchievementInfo info in loaded.Values)
		{
			if (info.completed && !HasAchievement(info.identifier))
				keepAchievement(info.identifier);
		}
	}

	private static void onCommandResult(SolnoLioCommand cmd, bool finishOk, string error)
	{
		Debug.Log(string.Format("SolnoLio {0}: {1} error: {2}", cmd, finishOk, error));
		isWaitingCommand = false;
	}
}
