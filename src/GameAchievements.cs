using System;
using UnityEngine;

/// <summary>
/// Maps the game's achievement ids to the service's numeric ids: Ids[i] has NumericIds[i].
/// </summary>
public class GameAchievements : MonoBehaviour
{
	static GameAchievements instance;

	public string[] Ids;
	public int[] NumericIds;

	void Awake()
	{
		instance = this;
	}

	public static int GetAchievementNumericId(string id)
	{
		return instance.NumericIds[Array.IndexOf(instance.Ids, id)];
	}
}
