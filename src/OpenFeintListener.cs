/*
 * Hands each native callback to a static delegate set through the Set* methods. Score and
 * achievement results share one result delegate, which is cleared after it fires, so each delegate
 * answers a single request. The login, logout and dashboard delegates stay set and fire on every
 * message. A message that arrives while no delegate is set is only logged.
 */
using UnityEngine;

/**
 * Receives a message from the Native OpenFeint SDK
 */
public class OpenFeintListener : MonoBehaviour
{
    #region Static variables
    static OpenFeintListener instance = null;

	// Results
	static SolnoLioCommandResult cmdResult;

	// Login
	static SolnoLioCommandResult cmdOnLogin;
	static SolnoLioCommandResult cmdOnLogout;
	static SolnoLioSimpleDelegate onDashboardClosed;

    #endregion

	public void Log(string msg)
    {
        Debug.Log(string.Format ("OpenFeintListener.Log.msg = {0}", msg));
    }

	//////////////////
	// ON REPORT SCORE
	//////////////////
	public void SubmitScoreResult(string res)
	{
		Debug.Log(string.Format ("SubmitScoreResult: {0}", res));

		if(cmdResult != null)
		{
			// Success needs the exact string "ok". Any other reply, including null, reports
			// failure with the error text "Unknown".
			if(string.Compare(res, "ok") == 0)
			{
				cmdResult(SolnoLioCommand.REPORT_SCORE, true, string.Empty);
			}
			else
			{
				cmdResult(SolnoLioCommand.REPORT_SCORE, false, "Unknown");
			}
			// The delegate is cleared after one use, so a later reply with no new request is
			// ignored.
			cmdResult = null;
		}
    }

	/////////////////////////
	// ON REPORT ACHIEVEMENTS
	/////////////////////////
    public void SubmitAchievementResult(string res)
	{
		Debug.Log(string.Format ("SubmitAchievementResult: {0}", res));

		if(cmdResult != null)
		{
			if(string.Compare(res, "ok") == 0)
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

	////////////////////
	// ON LOGIN/LOGOUT
	////////////////////
	public void OnLogin(string msg)
    {
        Debug.Log(string.Format ("OpenFeintListener.OnLogin"));
		// Unlike the result delegate, this one is kept, so every login message calls it again.
		if(cmdOnLogin != null) {
			cmdOnLogin(SolnoLioCommand.LOGIN, true, string.Empty);
		} else {
			Debug.Log("OnLogin is null");
		}
    }

	public void OnLogout(string msg)
	{
		Debug.Log(string.Format ("OpenFeintListener.OnLogout"));
		if(cmdOnLogout != null) {
			cmdOnLogout(SolnoLioCommand.LOGIN, true, string.Empty);
		}
	}

	public void OnDashboardClosed(string msg)
	{
		Debug.Log(string.Format ("OpenFeintListener.OnDashboardClosed"));
		if(onDashboardClosed != null) {
			onDashboardClosed();
		}
	}

    #region MonoBehavior functions
	// When the game starts
    void Awake()
    {
        instance = this;
    }
    #endregion

	/// <summary>
	/// The delegates are static so SolnoLioOF can set them without a reference to the scene object
	/// that receives the messages.
	/// </summary>
	public static void SetResultDelegate(SolnoLioCommandResult onCmdResult) {
		// This is set before each submit, so setting it again drops any callback still waiting for
		// a reply.
		cmdResult = onCmdResult;
	}

	public static void SetLoginDelegate(SolnoLioCommandResult onLogin) {
		cmdOnLogin = onLogin;
	}

	public static void SetLogoutDelegate(SolnoLioCommandResult onLogout) {
		cmdOnLogout = onLogout;
	}

	public static void SetDashboardClosed(SolnoLioSimpleDelegate onClosed) {
		onDashboardClosed = onClosed;
	}
}
