// Stand-in for the Korean market's licence plugin (LicenseManager): not the plugin. It always refuses: Authorize
// returns false, and a frame later it answers the object named ARMLicenseListener with the refusal code 1 (only 0 is
// licensed), by message, as the native plugin answers a named object. So the licence check stays in force.
using UnityEngine;

public static class LicenseManager
{
	public static bool Authorize(string appId)
	{
		NativeAnswers.Later(() =>
		{
			GameObject listener = GameObject.Find("ARMLicenseListener");
			if (listener != null) listener.SendMessage("Response", "1");
		});
		return false;
	}
}
