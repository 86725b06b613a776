/*
 * SolnoLio drives login, its command queue and the service screens through these methods, and
 * results come back through SolnoLioCommandResult callbacks. It sends the next queued command only
 * while IsWaitingResponse is false, keeping requests one at a time.
 */
using System.Collections.Generic;

/// <summary>
/// A scores and achievements backend, as SolnoLioFactory returns it.
/// </summary>
public interface SolnoLioBase
{
	bool IsSocialNetworkServiceAvailable();
	/// <summary>
	/// onCmdResult receives the login outcome, and finishOk true there moves SolnoLio to AUTH_END;
	/// onCmdLogOut marks a later logout.
	/// </summary>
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
	List<SolnoLioLeaderboardItem> GetScoreData();
}
