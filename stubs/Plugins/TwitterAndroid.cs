// Stand-in for the Twitter plugin (TwitterAndroid, TwitterAndroidManager): not Twitter, nothing is posted. A frame
// later, as the native side would: init reports itself done, the login dialog signs the player in, a status
// update is kept and succeeds when signed in and fails otherwise. The host reads Posts.
using System;
using System.Collections.Generic;

public static class TwitterAndroid
{
	public static bool LoggedIn;
	public static List<string> Posts = new List<string>();

	public static void init(string consumerKey, string consumerSecret)
	{
		NativeAnswers.Later(() => { if (TwitterAndroidManager.twitterInitializedEvent != null) TwitterAndroidManager.twitterInitializedEvent(); });
	}

	public static void showLoginDialog()
	{
		NativeAnswers.Later(() => { LoggedIn = true; if (TwitterAndroidManager.loginDidSucceedEvent != null) TwitterAndroidManager.loginDidSucceedEvent("player"); });
	}

	public static void logout() { LoggedIn = false; }

	public static bool isLoggedIn() { return LoggedIn; }

	public static void postUpdate(string update)
	{
		NativeAnswers.Later(() =>
		{
			if (!LoggedIn) { if (TwitterAndroidManager.requestFailedEvent != null) TwitterAndroidManager.requestFailedEvent("Not logged in"); return; }
			Posts.Add(update);
			if (TwitterAndroidManager.requestSucceededEvent != null) TwitterAndroidManager.requestSucceededEvent(update);
		});
	}
}

public class TwitterAndroidManager : UnityEngine.MonoBehaviour
{
	public static Action twitterInitializedEvent;
	public static Action<string> loginDidSucceedEvent, loginDidFailEvent, requestFailedEvent;
	public static Action<object> requestSucceededEvent;
}
