// Stand-in for the Flurry analytics plugin (FlurryAndroid): not Flurry, nothing is sent. It keeps the session
// and each logged event with its parameters for the host to read.
using System.Collections.Generic;

public static class FlurryAndroid
{
	/// <summary>The API key of the open session; null when none is open.</summary>
	public static string Session;
	/// <summary>Each event as (name, parameters); the parameters are null for an event logged without them.</summary>
	public static List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void onStartSession(string apiKey) { Session = apiKey; }
	public static void onEndSession() { Session = null; }
	public static void setContinueSessionMillis(long milliseconds) { }
	public static void logEvent(string eventName) { logEvent(eventName, null); }
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
	}
	public static void onPageView() { }
	public static void onError(string errorId, string message, string errorClass) { }
	public static void setUserID(string userId) { }
	public static void setAge(int age) { }
	public static void setLogEnabled(bool enable) { }
}
