/*
 * Adapts the OpenFeintManager wrapper to the SolnoLio calls through one lazily created instance. A
 * request that needs a reply stores the caller's callback in onCmdResult, sets isWaitingResponse
 * and registers OnReportScoreFinish with OpenFeintListener. When the reply comes back,
 * OnReportScoreFinish clears the flag and passes the result on. Achievements unlocked here are
 * also kept in a local dictionary, which HasAchievement and GetAchievements read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SolnoLioOF : SolnoLioBase
{
	static SolnoLioOF instance;
	OpenFeintManager of;

	Dictionary<string, SolnoLioAchievementInfo> blAchievements;
	List<SolnoLioLeaderboardItem> blLeaderboardData;
	bool isWaitingResponse;

	event SolnoLioCommandResult onCmdResult;
	event SolnoLioCommandResult onCmdAuthResult;
	event SolnoLioCommandResult onCmdAuthLogOut;

	public static SolnoLioOF GetInstance()
	{
		if(instance == null)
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

	public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
	{
		OpenFeintListener.SetLoginDelegate(onCmdResult);
		OpenFeintListener.SetLogoutDelegate(onCmdLogOut);

		// info needs at least four entries in this order, or the indexing throws;
		// OpenFeintGameInfo.GetGameInfo builds it in that order.
		string appName 		= info[0];
		string key 			= info[1];
		string secret 		= info[2];
		string appId 		= info[3];
		this.of.Init(appName, key, secret, appId);
	}

	public bool IsPlayerAuthenticated()
	{
		return this.of.IsUserLoggedIn();
	}

	public string GetPlayerName()
	{
		return this.of.GetPlayerName();
	}

	public bool IsWaitingResponse()
	{
		return isWaitingResponse;
	}

	public void ResetAchievements()
	{}

	public void OpenDashboard(SolnoLioSimpleDelegate onClosed)
	{
		OpenFeintListener.SetDashboardClosed(onClosed);
		of.OpenDashboard();
	}

	public void OpenAchievements()
	{
		of.OpenAchievements();
	}

	/////////////////////
	// ACHIEVEMENTS
	/////////////////////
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
		// Only one callback is held. A second request made before the first reply replaces it, and
		// the first caller is never called back.
		this.onCmdResult = onCmdResult;
		isWaitingResponse = true;

		// The cache starts as null, so GetAchievements returns null until the first unlock.
		if(blAchievements == null)
		{
			blAchievements = new Dictionary<string, SolnoLioAchievementInfo>();
		}

		// The local entry is marked complete at 100 percent before the submit, whatever the reply
		// turns out to be.
		if(blAchievements.ContainsKey(id))
		{
			blAchievements[id].completed = true;
			blAchievements[id].percentComplete = 100.0f;
		}
		else
		{
			SolnoLioAchievementInfo info = new SolnoLioAchievementInfo(id, false, true, DateTime.Now, 100.0f);
			blAchievements.Add(id, info);
		}

		// Achievement replies also go through OnReportScoreFinish, and the command they carry
		// tells the caller which report finished.
		OpenFeintListener.SetResultDelegate(OnReportScoreFinish);
		of.SubmitAchievement(GameAchievements.GetAchievementNumericId(id));
	}

	public bool HasAchievement(string id)
	{
		// Only the local cache is checked, so an achievement counts here only after
		// UnlockAchievement has run on this instance.
		return blAchievements != null && blAchievements.ContainsKey(id);
	}

	/////////////////////
	// LEADERBOARDS
	/////////////////////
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

	public void GetScore(SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		GetScore(false, timeScope, categoryId, onCmdResult);
	}

	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, SolnoLioCommandResult onCmdResult)
	{
		// Defaults are all players rather than friends only, fromRange 1 and count 10.
		GetScore(onlyFriends, timeScope, categoryId, 1, 10, onCmdResult);
	}

	public void GetScore(bool onlyFriends, SolnoLioTimeScope timeScope, string categoryId, int fromRange, int count, SolnoLioCommandResult onCmdResult)
	{
		this.onCmdResult = onCmdResult;

		GameCenterLeaderboardTimeScope tScope = GameCenterLeaderboardTimeScope.AllTime;

		// Today and Week map to the matching scope; any other value stays AllTime.
		if(timeScope == SolnoLioTimeScope.Today)
		{
			tScope = GameCenterLeaderboardTimeScope.Today;
		}
		else if(timeScope == SolnoLioTimeScope.Week)
		{
			tScope = GameCenterLeaderboardTimeScope.Week;
		}

		isWaitingResponse = true;
	}

	public List<SolnoLioLeaderboardItem> GetScoreData()
	{
		return blLeaderboardData;
	}

	///////////////
	// CALLBACKS
	///////////////
	void OnReportScoreFinish(SolnoLioCommand cmd, bool finishOk, string error)
	{
		// The flag is cleared before the callback runs, so a request started from inside the
		// callback keeps its own waiting state.
		isWaitingResponse = false;
		if(this.onCmdResult != null) {
			this.onCmdResult(cmd, finishOk, error);
		} else {
			Debug.Log("this.onCmdResult is null @ SolnoLioOF.OnReportScoreFinish");
		}
	}

	void registerEvents()
	{
	}
}
