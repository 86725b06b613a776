/// <summary>
/// Game Center backend. Game Center is an iOS service and this is the Android build, so it is never
/// available: every command is answered at once as failed through its callback.
/// </summary>
public class SolnoLioGC : SolnoLioBase
{
	const string NotAvailable = "Game Center is not available";

	public static SolnoLioGC GetInstance()
	{
		return new SolnoLioGC();
	}

	public bool IsSocialNetworkServiceAvailable() { return false; }

	public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
	{
		onCmdResult(SolnoLioCommand.LOGIN, false, NotAvailable);
	}

	public bool IsPlayerAuthenticated() { return false; }

	public string GetPlayerName() { return string.Empty; }

	public bool IsWaitingResponse() { return false; }

	public void ResetAchievements() {}

	public void OpenDashboard(SolnoLioSimpleDelegate onClosed) { onClosed(); }

	public void OpenAchievements() {}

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
}
