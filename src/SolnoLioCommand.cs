using UnityEngine;

/// <summary>
/// Command to manage, execute and dequeue commands.
/// </summary>
public enum SolnoLioCommand
{
	/// <summary>
	/// Member order sets the underlying ints. Reordering changes the stored numeric values.
	/// </summary>
	LOGIN,
	REPORT_ACHIEVEMENT,
	RESET_ACHIEVEMENTS,
	LOAD_ACHIEVEMENTS,
	LOAD_ACHIEVEMENTS_MD,
	LOAD_LEADERBOARDS_CATS,
	REPORT_SCORE,
	LOAD_SCORES
}
