/*
 * Time scope choices with AllTime as value zero, while GameCenterLeaderboardTimeScope gives zero
 * to Today, so a plain numeric cast between the two mismatches scopes.
 */
using UnityEngine;

public enum SolnoLioTimeScope
{
	AllTime,
	Today,
	Week
}
