/*
 * Opens the achievements view on click, but only while the social network service reports
 * available and the device is online.
 */
using UnityEngine;

public class AchievementsButton : GUI3DInteractiveObject {
	
	public override void OnClick(Vector3 relativePosition) {
		Debug.Log(SolnoLio.IsSocialNetworkServiceAvailable() + " - " + SolnoLio.IsOnline());
		if (SolnoLio.IsSocialNetworkServiceAvailable() && SolnoLio.IsOnline()) {
			SolnoLio.OpenAchievements();
		}
	}
}
