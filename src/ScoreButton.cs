/*
 * Opens the leaderboards on click, but only when the social service is available and the player is
 * online.
 */
using UnityEngine;

public class ScoreButton : GUI3DInteractiveObject {
	public override void OnClick (Vector3 relativePosition)
	{
		Debug.Log(SolnoLio.IsSocialNetworkServiceAvailable() + " - " + SolnoLio.IsOnline());
		if(SolnoLio.IsSocialNetworkServiceAvailable() && SolnoLio.IsOnline())
			SolnoLio.OpenLeaderboards();
	}
}
