using UnityEngine;

/// <summary>
/// Shows SolnoLio's status messages while it logs in: a text for each StringConsts id, in its order;
/// a message stays ShowTime seconds or until SolnoLio hides it.
/// </summary>
public class SolnoLioStatusGUI : MonoBehaviour
{
	const float ShowTime = 3.0f;
	string[] messages = {"Connection timed out", "Connecting...", "No internet connection", "Player logged out", "Offline", "Trying to get the leaderboards offline"};

	string message;
	float hideTime;

	public void Show(StringConsts id)
	{
		message = messages[(int)id];
		hideTime = Time.realtimeSinceStartup + ShowTime;
	}

	public void Hide()
	{
		hideTime = 0;
	}

	void OnGUI()
	{
		if(Time.realtimeSinceStartup < hideTime)
		{
			GUI.Label(new Rect(10, 10, Screen.width - 20, 30), message);
		}
	}
}
