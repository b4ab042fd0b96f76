// Stand-in for the OpenFeint social plug-in: Init signs a local player in and every achievement
// and score submitted is accepted. It answers a frame later through the messages the game's
// OpenFeintListener takes, sent to the object that carries it (the SolnoLio manager). Its
// dashboard has no screen here: it closes at once.
using UnityEngine;

public class OpenFeintManager
{
	const string Listener = "SolnoLioManager";
	bool loggedIn;

	public bool IsAvailable() { return true; }
	public bool IsUserLoggedIn() { return loggedIn; }
	public string GetPlayerName() { return loggedIn ? "Player" : string.Empty; }

	public void Init(string productKey, string productSecret, string gameName, string appId)
	{
		PluginAnswers.Later(delegate { loggedIn = true; });
		Answer("OnLogin", string.Empty);
	}

	public void OpenDashboard() { Answer("OnDashboardClosed", string.Empty); }
	public void OpenAchievements() { Answer("OnDashboardClosed", string.Empty); }
	public void OpenLeaderboards() { Answer("OnDashboardClosed", string.Empty); }
	public void SubmitAchievement(int achievementId) { Answer("SubmitAchievementResult", "ok"); }
	public void SubmitScore(int leaderboardId, long score) { Answer("SubmitScoreResult", "ok"); }

	static void Answer(string message, string value)
	{
		PluginAnswers.Later(delegate
		{
			GameObject listener = GameObject.Find(Listener);
			if (listener != null) listener.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		});
	}
}
