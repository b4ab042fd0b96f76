// Stand-in for the Unity 3.5 engine's social API (Social and UnityEngine.SocialPlatforms), with the
// members the game's GameCenter backend calls: a local player who is signed in when the game
// authenticates, with the scores and achievements reported kept in memory. Answers come at once,
// as the engine's local platform gives them. The score and achievement screens draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	/// <summary>
	/// Social keeps reported achievements and scores in static collections. Leaderboards made by
	/// CreateLeaderboard rank and page those scores when loaded, and every callback runs before the
	/// call returns.
	/// </summary>
	public enum TimeScope { Today, Week, AllTime }
	public enum UserScope { Global, FriendsOnly }

	public struct Range {
		public int from, count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile {
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
	}

	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement {
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IScore {
		string leaderboardID { get; }
		long value { get; }
		DateTime date { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard {
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	class LocalUser : ILocalUser {
		public bool signedIn;
		public string userName { get { return "Player"; } }
		public string id { get { return "1"; } }
		public bool isFriend { get { return false; } }
		public bool authenticated { get { return signedIn; } }
		public void Authenticate(Action<bool> callback) { signedIn = true; callback(true); }
	}

	class Achievement : IAchievement {
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get; set; }
	}

	class Score : IScore {
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public DateTime date { get; set; }
		public string userID { get; set; }
		public int rank { get; set; }
	}

	// Every score is the local player's and from this run, so the user and time scopes keep them all.
	class Leaderboard : ILeaderboard {
		public string id { get; set; }
		public UserScope userScope { get; set; }
		/// <summary>
		/// The range starts as from 0, count 0, so LoadScores returns no scores until it is set.
		/// Unity's leaderboard starts with from 1 and count 10.
		/// </summary>
		public Range range { get; set; }
		public TimeScope timeScope { get; set; }
		public IScore[] scores { get; private set; }
		public void LoadScores(Action<bool> callback) {
			List<Score> board = Social.scores.FindAll(s => s.leaderboardID == id);
			board.Sort((a, b) => b.value.CompareTo(a.value));
			List<IScore> page = new List<IScore>();
			for (int i = 0; i < board.Count; i++) {
				board[i].rank = i + 1;
				if (i + 1 >= range.from && i + 1 < range.from + range.count) page.Add(board[i]);
			}
			scores = page.ToArray();
			callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter {
	public class GameCenterPlatform {
		public static void ResetAllAchievements(Action<bool> callback) { Social.achievements.Clear(); callback(true); }
	}
}

namespace UnityEngine {
	public static class Social {
		static LocalUser _user = new LocalUser();
		internal static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
		internal static readonly List<Score> scores = new List<Score>();

		public static ILocalUser localUser { get { return _user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			achievements[achievementID] = new Achievement { id = achievementID, percentCompleted = progress, lastReportedDate = DateTime.Now };
			callback(true);
		}

		/// <summary>Keeps the player's best score on each board.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback) {
			Score s = scores.Find(x => x.leaderboardID == board && x.userID == _user.id);
			if (s == null) scores.Add(new Score { leaderboardID = board, userID = _user.id, value = score, date = DateTime.Now });
			else if (score > s.value) { s.value = score; s.date = DateTime.Now; }
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) {
			callback(new List<IAchievement>(achievements.Values).ToArray());
		}

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
			callback(Array.IndexOf(userIDs, _user.id) >= 0 ? new IUserProfile[] { _user } : new IUserProfile[0]);
		}

		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public static void ShowAchievementsUI() {}
		public static void ShowLeaderboardUI() {}

		internal static void ResetState() { _user = new LocalUser(); achievements.Clear(); scores.Clear(); }
	}
}
