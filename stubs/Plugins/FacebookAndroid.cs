// Stand-in for the Facebook plugin (FacebookAndroid, FacebookAndroidManager): not Facebook, nothing is posted.
// A frame later, as the native dialogs would: the login dialog signs the player in, the post dialog with a
// message keeps it (and its image link) and succeeds, the one without (no one types here) is cancelled. The host
// reads Posts and Images.
using System;
using System.Collections.Generic;

public static class FacebookAndroid
{
	public static List<string> Posts = new List<string>();
	public static List<string> Images = new List<string>();

	public static void init(string appId) { }

	public static void logout() { }

	public static void showLoginDialog(string[] permissions)
	{
		NativeAnswers.Later(() => { if (FacebookAndroidManager.authDidSucceedEvent != null) FacebookAndroidManager.authDidSucceedEvent(); });
	}

	public static void showPostMessageDialog()
	{
		NativeAnswers.Later(() => { if (FacebookAndroidManager.dialogWasCancelledEvent != null) FacebookAndroidManager.dialogWasCancelledEvent(); });
	}

	public static void showPostMessageDialogWithOptions(string message, string link, string linkName, string linkToImage, string caption)
	{
		NativeAnswers.Later(() => { Posts.Add(message); Images.Add(linkToImage); if (FacebookAndroidManager.dialogDidSucceedEvent != null) FacebookAndroidManager.dialogDidSucceedEvent(); });
	}
}

public class FacebookAndroidManager : UnityEngine.MonoBehaviour
{
	public static Action authDidSucceedEvent, dialogDidSucceedEvent, dialogWasCancelledEvent;
	public static Action<string> authDidFailEvent, dialogDidFailEvent;
}
