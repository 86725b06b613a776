// Stand-in for the Flurry analytics plugin (FlurryAndroid): not Flurry, nothing is sent. It keeps the session,
// each logged event with its parameters and the other reports for the host to read.
using System.Collections.Generic;

public static class FlurryAndroid
{
	/// <summary>The API key of the open session; null when none is open.</summary>
	public static string Session;
	public static long ContinueSessionMillis;
	/// <summary>Each event as (name, parameters); the parameters are null for an event logged without them.</summary>
	public static List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();
	public static int PageViews;
	public static List<string> Errors = new List<string>();
	public static string UserId;
	public static int Age;
	public static bool LogEnabled;

	public static void onStartSession(string apiKey) { Session = apiKey; }
	public static void onEndSession() { Session = null; }
	public static void setContinueSessionMillis(long milliseconds) { ContinueSessionMillis = milliseconds; }
	public static void logEvent(string eventName) { logEvent(eventName, null); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
	}
	public static void onPageView() { PageViews++; }
	public static void onError(string errorId, string message, string errorClass) { Errors.Add(errorId + ": " + message); }
	public static void setUserID(string userId) { UserId = userId; }
	public static void setAge(int age) { Age = age; }
	public static void setLogEnabled(bool enable) { LogEnabled = enable; }
}
