/*
 * Receives string results from the score service and passes them to delegates that the static Set
 * methods store. Score and achievement results share one result delegate, which is cleared after
 * it fires, so each request gets at most one answer. The login, logout and dashboard-closed
 * delegates stay set and can fire any number of times. Awake records the live instance.
 */
using UnityEngine;

public class OpenFeintListener : MonoBehaviour
{
    private static OpenFeintListener instance;
    /// <summary>
    /// One-shot delegate shared by score and achievement submissions; a later request replaces an
    /// earlier one that is still pending.
    /// </summary>
    private static SolnoLioCommandResult cmdResult;
    private static SolnoLioCommandResult cmdOnLogin;
    private static SolnoLioCommandResult cmdOnLogout;

    private static SolnoLioSimpleDelegate onDashboardClosed;

    private void Awake()
    {
        instance = this;
    }

    public void Log(string msg)
    {
        Debug.Log("OpenFeintListener.Log.msg = " + msg);
    }


    // SubmitScoreResult "ok"
    public void SubmitScoreResult(string res)
    {
        Debug.Log("SubmitScoreResult: " + res);
        if (cmdResult != null)
        {
            // Only the exact string "ok" counts as success; any other value, including null or
            // "OK", is reported as a failure with error "Unknown".
            if (string.Compare(res, "ok") == 0)
            {
                cmdResult(SolnoLioCommand.REPORT_SCORE, true, string.Empty);
            }
            else
            {
                cmdResult(SolnoLioCommand.REPORT_SCORE, false, "Unknown");
            }
            // Cleared so that a repeated callback cannot fire it twice; the next request must
            // register it again.
            cmdResult = null;
        }
    }

    // SubmitAchievementResult "ok"
    public void SubmitAchievementResult(string res)
    {
        Debug.Log("SubmitAchievementResult: " + res);
        if (cmdResult != null)
        {
            if (string.Compare(res, "ok") == 0)
            {
                cmdResult(SolnoLioCommand.REPORT_ACHIEVEMENT, true, string.Empty);
            }
            else
            {
                cmdResult(SolnoLioCommand.REPORT_ACHIEVEMENT, false, "Unknown");
            }
            cmdResult = null;
        }
    }

    public void OnLogin(string msg)
    {
        Debug.Log("OpenFeintListener.OnLogin");

        if (cmdOnLogin != null)
        {
            cmdOnLogin(SolnoLioCommand.LOGIN, true, string.Empty);
        }
        else
        {
            Debug.Log("OnLogin is null");
        }
    }

    public void OnLogout(string msg)
    {
        Debug.Log("OpenFeintListener.OnLogout");

        if (cmdOnLogout != null)
        {
            // Logout is reported with the same LOGIN command and a success flag of true, so
            // callers tell it apart only by which delegate they registered.
            cmdOnLogout(SolnoLioCommand.LOGIN, true, string.Empty);
        }
    }

    public void OnDashboardClosed(string msg)
    {
        Debug.Log("OpenFeintListener.OnDashboardClosed");

        if (onDashboardClosed != null)
        {
            onDashboardClosed();
        }
    }

    /// <summary>
    /// Each setter replaces any earlier delegate; passing null turns that notification off.
    /// </summary>
    public static void SetResultDelegate(SolnoLioCommandResult onCmdResult)
    {
        cmdResult = onCmdResult;
    }

    public static void SetLoginDelegate(SolnoLioCommandResult onLogin)
    {
        cmdOnLogin = onLogin;
    }

    public static void SetLogoutDelegate(SolnoLioCommandResult onLogout)
    {
        cmdOnLogout = onLogout;
    }

    public static void SetDashboardClosed(SolnoLioSimpleDelegate onClosed)
    {
        onDashboardClosed = onClosed;
    }
}
