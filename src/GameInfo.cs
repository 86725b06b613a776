using UnityEngine;

/// <summary>
/// What the backend needs to log in, in the order the backend reads it.
/// </summary>
public abstract class GameInfo : MonoBehaviour
{
	public abstract string[] GetGameInfo();
}
