// Stand-in for the OpenFeint plugin's bridge (OpenFeintManager): not OpenFeint, no server. Init signs the player
// in; the answers come a frame later, as the native SDK's do, as messages by name to the scene's object
// "OpenFeintListener". It keeps the submitted scores and achievements and the pages opened for the host to read.
using System.Collections.Generic;
using UnityEngine;

public class OpenFeintManager
{
	public static bool Initialized, LoggedIn;
	/// <summary>Each submitted score as (leaderboard id, score).</summary>
	public static List<KeyValuePair<int, int>> Scores = new List<KeyValuePair<int, int>>();
	public static List<int> Achievements = new List<int>();
	public static List<string> Opened = new List<string>();

	public bool IsAvailable() { return Initialized; }

	public void Init(string appName, string key, string secret, string appId)
	{
		Initialized = true;
		Answer("OnLogin", string.Empty, () => LoggedIn = true);
	}

	public bool IsUserLoggedIn() { return LoggedIn; }

	public string GetPlayerName() { return LoggedIn ? "Player" : string.Empty; }

	/// <summary>No one uses the dashboard here: it closes again.</summary>
	public void OpenDashboard()
	{
		Opened.Add("dashboard");
		Answer("OnDashboardClosed", string.Empty, null);
	}

	public void OpenAchievements() { Opened.Add("achievements"); }

	public void OpenLeaderboards() { Opened.Add("leaderboards"); }

	public void SubmitAchievement(int achievementId)
	{
		Achievements.Add(achievementId);
		Answer("SubmitAchievementResult", "ok", null);
	}

	public void SubmitScore(int leaderboardId, int score)
	{
		Scores.Add(new KeyValuePair<int, int>(leaderboardId, score));
		Answer("SubmitScoreResult", "ok", null);
	}

	static void Answer(string message, string arg, System.Action done)
	{
		NativeAnswers.Later(() =>
		{
			if (done != null) done();
			GameObject listener = GameObject.Find("OpenFeintListener");
			if (listener != null) listener.SendMessage(message, arg);
		});
	}
}
