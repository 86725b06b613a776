using UnityEngine;

/// <summary>
/// Shows SolnoLio's status messages while it logs in. Messages holds a text for each StringConsts
/// id, in its order; a message stays ShowTime seconds or until SolnoLio hides it.
/// </summary>
public class SolnoLioStatusGUI : MonoBehaviour
{
	public string[] Messages = {"Connection timed out", "Connecting...", "No internet connection", "Player logged out", "Offline", "Trying to get the leaderboards offline"};
	public float ShowTime = 3.0f;

	string message;
	float hideTime;

	public void Show(StringConsts id)
	{
		message = Messages[(int)id];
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
