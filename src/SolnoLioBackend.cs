using UnityEngine;

/// <summary>
/// The backends actually used.
/// </summary>
public enum SolnoLioBackend
{
	/// <summary>
	/// Member order sets the underlying ints. Inserting a member shifts every later value.
	/// </summary>
	NONE,
	GAMECENTER,
	OPENFEINT
}
