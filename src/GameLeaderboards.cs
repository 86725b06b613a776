using System;
using UnityEngine;

/// <summary>
/// Maps the game's leaderboard ids to the service's numeric ids: Ids[i] has NumericIds[i].
/// </summary>
public class GameLeaderboards : MonoBehaviour
{
	static GameLeaderboards instance;

	public string[] Ids;
	public int[] NumericIds;

	void Awake()
	{
		instance = this;
	}

	public static int GetLeaderboardNumericId(string categoryId)
	{
		return instance.NumericIds[Array.IndexOf(instance.Ids, categoryId)];
	}
}
