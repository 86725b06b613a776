/*
 * A single shared instance, created on the first GetInstance call, answers every method with a
 * fixed reply. No player is ever authenticated and no reply is ever awaited, so SolnoLio never
 * reaches AUTH_END with this backend and never sends its queued commands; queries return false,
 * empty or null.
 */
using System.Collections.Generic;

/// <summary>
/// Game Center backend. Game Center is an iOS service and this is the Android build, so it is never
/// available: every command is answered at once as failed through its callback.
/// </summary>
public class SolnoLioGC : SolnoLioBase
{
	const string NotAvailable = "Game Center is not available";
	static SolnoLioGC instance;

	public static SolnoLioGC GetInstance()
	{
		if(instance == null)
		{
			instance = new SolnoLioGC();
		}

		return instance;
	}

	public bool IsSocialNetworkServiceAvailable() { return false; }

	public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
	{
		// The reply comes before this returns: SolnoLio.Login has already set AUTHENTICATING and
		// shown the connecting message, and OnLogin at once resets the status to NOT_LOADED and
		// shows the offline message instead.
		onCmdResult(SolnoLioCommand.LOGIN, false, NotAvailable);
	}

	public bool IsPlayerAuthenticated() { return false; }

	public string GetPlayerName() { return string.Empty; }

	public bool IsWaitingResponse() { return false; }

	public void ResetAchievements() {}

	/// <summary>
	/// onClosed runs at once, so a caller waiting for the dashboard to close carries on.
	/// </summary>
	public void OpenDashboard(SolnoLioSimpleDelegate onClosed) { onClosed(); }

	public void OpenAchievements() {}

	public void LoadAchievements(SolnoLioCommandResult onCmdResult)
	{
		onCmdResult(SolnoLioCommand.LOAD_ACHIEVEMENTS, false, NotAvailable);
	}

	public Dictionary<string, SolnoLioAchievementInfo> GetAchievements() { return null; }

	public void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult)
	{
		onCmdResult(SolnoLioCommand.REPORT_ACHIEVEMENT, false, NotAvailable);
	}

	public bool HasAchievement(string id) { return false; }

	public void OpenLeaderboards() {}

	public void ReportScore(int score, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		onCmdResult(SolnoLioCommand.REPORT_SCORE, false, NotAvailable);
	}

	public void GetScore(SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		// The shorter overloads ask from rank 1 for ten entries, with friends only off unless
		// given.
		GetScore(false, timeScope, categoryId, 1, 10, onCmdResult);
	}

	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		GetScore(onlyFriends, timeScope, categoryId, 1, 10, onCmdResult);
	}

	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, int fromRange, int count, SolnoLioCommandResult onCmdResult)
	{
		onCmdResult(SolnoLioCommand.LOAD_SCORES, false, NotAvailable);
	}

	public List<SolnoLioLeaderboardItem> GetScoreData() { return null; }
}
