using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's door to the scores and achievements service. Login gets the backend from
/// SolnoLioFactory; unlocks, score reports and resets are queued and run one at a time from Update
/// once the player is logged in, each waiting until the backend has its previous reply. Before any
/// login there is no backend: the service is not available nor online, and the calls do nothing.
/// </summary>
public class SolnoLio
{
	public enum InitState
	{
		NOT_LOADED,
		AUTHENTICATING,
		AUTH_END
	}

	class Command
	{
		public SolnoLioCommand cmd;
		public string id;
		public int score;
	}

	/// <summary>
	/// Set by the callers once the player has chosen to use the service; SolnoLio itself does not
	/// read it.
	/// </summary>
	public static bool Enable;

	const float LoginTimeout = 30.0f;

	static SolnoLioBase backend;
	static SolnoLioStatusGUI statusGui;
	static InitState status = InitState.NOT_LOADED;
	static float loginTime;
	static Queue<Command> commands = new Queue<Command>();

	/// <summary>
	/// achievements and leaderboards are read by the backend through their static lookups.
	/// </summary>
	public static void Login(SolnoLioBackend be, GameInfo gameInfo, GameAchievements achievements, GameLeaderboards leaderboards, SolnoLioStatusGUI gui)
	{
		backend = SolnoLioFactory.GetInstance(be);
		statusGui = gui;
		status = InitState.NOT_LOADED;
		if(backend == null)
		{
			return;
		}

		if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
		{
			ShowStatus(StringConsts.NO_INTERNET);
			return;
		}

		status = InitState.AUTHENTICATING;
		loginTime = Time.realtimeSinceStartup;
		ShowStatus(StringConsts.GC_CONNECTING);
		backend.AuthenticatePlayer(gameInfo.GetGameInfo(), OnLogin, OnLogout);
	}

	public static void Update()
	{
		if(status == InitState.AUTHENTICATING && Time.realtimeSinceStartup - loginTime > LoginTimeout)
		{
			status = InitState.NOT_LOADED;
			ShowStatus(StringConsts.TIMEOUT);
		}

		if(status != InitState.AUTH_END || backend.IsWaitingResponse() || commands.Count == 0)
		{
			return;
		}

		Command c = commands.Dequeue();
		switch(c.cmd)
		{
		case SolnoLioCommand.REPORT_ACHIEVEMENT:
			backend.UnlockAchievement(c.id, OnCommandResult);
			break;
		case SolnoLioCommand.REPORT_SCORE:
			backend.ReportScore(c.score, c.id, OnCommandResult);
			break;
		case SolnoLioCommand.RESET_ACHIEVEMENTS:
			backend.ResetAchievements();
			break;
		}
	}

	public static InitState GetStatus()
	{
		return status;
	}

	public static bool IsOnline()
	{
		return backend != null && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable && backend.IsPlayerAuthenticated();
	}

	public static bool IsSocialNetworkServiceAvailable()
	{
		return backend != null && backend.IsSocialNetworkServiceAvailable();
	}

	public static string GetPlayerName()
	{
		return backend == null ? string.Empty : backend.GetPlayerName();
	}

	public static void OpenDashboard(SolnoLioSimpleDelegate onClosed)
	{
		if(backend != null)
		{
			backend.OpenDashboard(onClosed);
		}
	}

	public static void OpenAchievements()
	{
		if(backend != null)
		{
			backend.OpenAchievements();
		}
	}

	public static void OpenLeaderboards()
	{
		if(backend != null)
		{
			backend.OpenLeaderboards();
		}
	}

	/// <summary>
	/// An unlock still waiting in the queue counts as had.
	/// </summary>
	public static bool HasAchievement(string id)
	{
		foreach(Command c in commands)
		{
			if(c.cmd == SolnoLioCommand.REPORT_ACHIEVEMENT && c.id == id)
			{
				return true;
			}
		}

		return backend != null && backend.HasAchievement(id);
	}

	public static void UnlockAchievement(string id, string achievementName)
	{
		if(!HasAchievement(id))
		{
			Enqueue(SolnoLioCommand.REPORT_ACHIEVEMENT, id, 0);
		}
	}

	public static void ResetAchievements()
	{
		Enqueue(SolnoLioCommand.RESET_ACHIEVEMENTS, null, 0);
	}

	public static void ReportScore(string categoryId, int score)
	{
		Enqueue(SolnoLioCommand.REPORT_SCORE, categoryId, score);
	}

	static void Enqueue(SolnoLioCommand cmd, string id, int score)
	{
		if(backend != null)
		{
			Command c = new Command();
			c.cmd = cmd;
			c.id = id;
			c.score = score;
			commands.Enqueue(c);
		}
	}

	static void ShowStatus(StringConsts id)
	{
		if(statusGui != null)
		{
			statusGui.Show(id);
		}
	}

	///////////////
	// CALLBACKS
	///////////////
	static void OnLogin(SolnoLioCommand cmd, bool finishOk, string error)
	{
		status = finishOk ? InitState.AUTH_END : InitState.NOT_LOADED;
		if(!finishOk)
		{
			ShowStatus(StringConsts.GC_IS_OFFLINE);
		}
		else if(statusGui != null)
		{
			statusGui.Hide();
		}
	}

	static void OnLogout(SolnoLioCommand cmd, bool finishOk, string error)
	{
		status = InitState.NOT_LOADED;
		ShowStatus(StringConsts.GC_PLAYER_LOGGED_OUT);
	}

	static void OnCommandResult(SolnoLioCommand cmd, bool finishOk, string error)
	{
		Debug.Log(string.Format("SolnoLio: {0} finished, ok = {1} {2}", cmd, finishOk, error));
	}
}
