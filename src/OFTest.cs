/*
 * Debug panel for the social service. Update polls SolnoLio every frame for availability, player
 * name and login state. OnGUI prints those values and shows a 240 by 120 button that logs the
 * result of LicenseManager.Authorize.
 */
using UnityEngine;

public class OFTest : MonoBehaviour
{
	bool isAvailable = false;
	bool isLoggedIn = false;

	string userName = string.Empty;

	// Use this for initialization
	void Start ()
	{
	}

	void OnGUI()
	{
		int w = 240;
		int h = 120;

		GUILayout.Label(string.Format("Available: {0}", isAvailable));
		GUILayout.Label(string.Format("User: {0}", userName));
		GUILayout.Label(string.Format("Is Logged In: {0}", isLoggedIn));

		if(GUILayout.Button("Check License", GUILayout.Width(w), GUILayout.Height(h)))
		{
			Debug.Log(string.Format("License Auth: {0}", LicenseManager.Authorize("APP_ID_PLACEHOLDER")));
		}
	}

	// Update is called once per frame
	void Update ()
	{
		isAvailable = SolnoLio.IsSocialNetworkServiceAvailable();
		userName = SolnoLio.GetPlayerName();
		isLoggedIn = SolnoLio.IsOnline();
	}
}
