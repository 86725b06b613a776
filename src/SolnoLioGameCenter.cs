using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AllTime is last here but first in SolnoLioTimeScope.
/// </summary>
public enum GameCenterLeaderboardTimeScope
{
	Today,
	Week,
	AllTime
}

/// <summary>
/// Delivers the leaderboard items along with a success flag and an error text.
/// </summary>
public delegate void dlgGetScoreResult(List<SolnoLioLeaderboardItem> data, bool finishOk, string err);
