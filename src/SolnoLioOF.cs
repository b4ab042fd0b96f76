/*
 * Wraps OpenFeintManager behind the SolnoLio interface as a lazily created singleton. A request
 * stores the caller's delegate in onCmdResult and sets isWaitingResponse. Score and achievement
 * submissions also register OnReportScoreFinish with OpenFeintListener, then call the manager.
 * When the listener gets the result it calls OnReportScoreFinish, which clears the waiting flag
 * and forwards to the caller. Login and logout delegates go straight to the listener. Achievements
 * unlocked here are also recorded in a local dictionary that HasAchievement and GetAchievements
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SolnoLioOF : SolnoLioBase
{
    private static SolnoLioOF instance;
    private OpenFeintManager of;

    /// <summary>
    /// Holds only the latest caller's delegate; starting a new request before the last one finishes
    /// overwrites it.
    /// </summary>
    private event SolnoLioCommandResult onCmdResult;
    private event SolnoLioCommandResult onCmdAuthResult;
    private event SolnoLioCommandResult onCmdAuthLogOut;


    private Dictionary<string, SolnoLioAchievementInfo> blAchievements;
    private List<SolnoLioLeaderboardItem> blLeaderboardData;
    /// <summary>
    /// True from the start of a request until OnReportScoreFinish runs.
    /// </summary>
    private bool isWaitingResponse;

    public static SolnoLioOF GetInstance()
    {
        // The instance and its manager are created on the first call; later calls return the same
        // object.
        if (instance == null)
        {
            instance = new SolnoLioOF();
            instance.isWaitingResponse = false;

            instance.of = new OpenFeintManager();
            instance.registerEvents();
        }

        return instance;
    }

    public bool IsSocialNetworkServiceAvailable()
    {
        return of.IsAvailable();
    }

    /// <summary>
    /// info needs at least four entries, in the order OpenFeintGameInfo.GetGameInfo returns them:
    /// productKey, productSecret, gameName, appId. A shorter array throws IndexOutOfRangeException.
    /// </summary>
    public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
    {
        OpenFeintListener.SetLoginDelegate(onCmdResult);
        OpenFeintListener.SetLogoutDelegate(onCmdLogOut);

        string productKey = info[0];
        string productSecret = info[1];
        string gameName = info[2];
        string appId = info[3];


        of.Init(productKey, productSecret, gameName, appId);
    }

    public bool IsPlayerAuthenticated()
    {
        return of.IsUserLoggedIn();
    }

    public string GetPlayerName()
    {
        return of.GetPlayerName();
    }

    public bool IsWaitingResponse()
    {
        return isWaitingResponse;
    }

    public void ResetAchievements()
    {
    }

    public void OpenDashboard(SolnoLioSimpleDelegate onClosed)
    {
        OpenFeintListener.SetDashboardClosed(onClosed);
        of.OpenDashboard();
    }

    public void OpenAchievements()
    {
        of.OpenAchievements();
    }

    public void LoadAchievements(SolnoLioCommandResult onCmdResult)
    {
        this.onCmdResult = onCmdResult;
        isWaitingResponse = true;
    }

    public Dictionary<string, SolnoLioAchievementInfo> GetAchievements()
    {
        return blAchievements;
    }

    public void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult)
    {
        this.onCmdResult = onCmdResult;
        isWaitingResponse = true;

        // The cache is created on the first unlock, so GetAchievements returns null until then.
        if (blAchievements == null)
        {
            blAchievements = new Dictionary<string, SolnoLioAchievementInfo>();
        }

        // Unlocking the same id twice updates the one existing entry instead of adding a
        // duplicate, which Add would reject.
        if (blAchievements.ContainsKey(id))
        {
            blAchievements[id].completed = true;
            blAchievements[id].percentComplete = 100;
        }
        else
        {
            SolnoLioAchievementInfo blAchInfo = new SolnoLioAchievementInfo(id, false, true, DateTime.Now, 100);
            blAchievements.Add(id, blAchInfo);
        }
        // Achievements reuse the score-finish handler; the listener passes REPORT_ACHIEVEMENT, so
        // the caller still sees the right command.
        OpenFeintListener.SetResultDelegate(OnReportScoreFinish);

        Debug.Log("Achievement OpenFeint id: " + string.Format("{0}", GameAchievements.GetAchievementNumericId(id)));
        // The game's string id is turned into the service's numeric id through GameAchievements
        // before submission.
        of.SubmitAchievement(GameAchievements.GetAchievementNumericId(id));
    }

    public bool HasAchievement(string id)
    {
        // Returns false before any unlock; only ids unlocked through this class are ever in the
        // cache.
        return blAchievements != null && blAchievements.ContainsKey(id);
    }

    public void OpenLeaderboards()
    {
        of.OpenLeaderboards();
    }

    public void ReportScore(int score, string categoryId, SolnoLioCommandResult onCmdResult)
    {
        this.onCmdResult = onCmdResult;
        isWaitingResponse = true;
        OpenFeintListener.SetResultDelegate(OnReportScoreFinish);
        of.SubmitScore(GameLeaderboards.GetLeaderboardNumericId(categoryId), score);
    }

    /// <summary>
    /// Defaults to all players, and the next overload adds a range starting at rank 1 with 10
    /// entries.
    /// </summary>
    public void GetScore(SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
    {
        GetScore(false, timeScope, categoryId, onCmdResult);
    }

    public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
    {
        GetScore(onlyFriends, timeScope, categoryId, 1, 10, onCmdResult);
    }

    public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, int fromRange, int count, SolnoLioCommandResult onCmdResult)
    {
        this.onCmdResult = onCmdResult;

        // Today and Week map to the matching scope; any other value falls back to AllTime.
        GameCenterLeaderboardTimeScope timeScopeOF = GameCenterLeaderboardTimeScope.AllTime;
        if (timeScope == SolnoLioTimeScope.Today)
        {
            timeScopeOF = GameCenterLeaderboardTimeScope.Today;
        }
        else if (timeScope == SolnoLioTimeScope.Week)
        {
            timeScopeOF = GameCenterLeaderboardTimeScope.Week;
        }

        isWaitingResponse = true;
    }

    public List<SolnoLioLeaderboardItem> GetScoreData()
    {
        return blLeaderboardData;
    }

    /// <summary>
    /// Runs for both score and achievement results and clears the waiting flag even when no caller
    /// delegate is set.
    /// </summary>
    private void OnReportScoreFinish(SolnoLioCommand cmd, bool finishOk, string error)
    {
        isWaitingResponse = false;

        if (this.onCmdResult != null)
        {
            this.onCmdResult(cmd, finishOk, error);
        }
        else
        {
            Debug.Log("this.onCmdResult is null @ SolnoLioOF.OnReportScoreFinish");
        }
    }

    private void registerEvents()
    {
    }
}
