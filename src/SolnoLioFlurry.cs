using System.Collections.Generic;

/// <summary>
/// Analytics
/// </summary>
public class SolnoLioFlurry
{
    /// <summary>
    /// Calls at the application' start point.
    /// </summary>
    public static void OnStartSession(string apiKey)
    {
        // Each method here forwards its arguments unchanged to FlurryAndroid. Nothing is checked
        // or clamped, so ranges such as SetAge's 0 to 110 rest with the caller.
        FlurryAndroid.onStartSession(apiKey);
    }

    /// <summary>
    /// Calls at the application's end point.
    /// </summary>
    public static void OnEndSession()
    {
        // Pairs with OnStartSession; end the session that was started, not one never opened.
        FlurryAndroid.onEndSession();
    }

    /// <summary>
    /// The event reporting for this session will continue if the application is restarted
    /// within a certain timeframe.
    /// 
    /// If this parameter is not specified, the default timeframe of 10 seconds will apply.
    /// 
    /// For faster reporting, decrease this value to 5 seconds.
    /// </summary>
    public static void SetContinueSessionMillis(long milliseconds)
    {
        // The value is in milliseconds: the 10 second default is 10000, and 5 seconds is 5000.
        FlurryAndroid.setContinueSessionMillis(milliseconds);
    }

    /// <summary>
    /// Log an event and timed event is false.
    /// </summary>
    public static void LogEvent(string eventName)
    {
        FlurryAndroid.logEvent(eventName);
    }

    /// <summary>
    /// Logs an event and sets timed event to false. Additionally, this call triggers an update to the 
    /// User Level demographic category.
    /// </summary>
    public static void LogEvent(string eventName, Dictionary<string,string> parameters)
    {
        // The parameters dictionary is passed as given, so keys and values are reported exactly as
        // the caller built them.
        FlurryAndroid.logEvent(eventName, parameters);
    }

    /// <summary>
    /// Track each application screen as new session screen. Flurry Agent allows you to instantly track your application's screens easily.
    /// 
    /// Time spent per screen is also tracked by Flurry Agent, giving you vital insights into where your crucial user engagement happens 
    /// within your application and what screens are the most relevant to your users.
    /// </summary>
    public static void OnPageView()
    {
        FlurryAndroid.onPageView();
    }

    /// <summary>
    /// Log errors across your entire application using onError, no need to include try-catch blocks.
    /// </summary>
    public static void OnError(string errorId, string message, string errorClass)
    {
        FlurryAndroid.onError(errorId, message, errorClass);
    }

    /// <summary>
    /// Sets your users unique ID. Overrides the anonymous ID that our Agent creates on initial run of the application.
    /// </summary>
    public static void SetUserID(string userId)
    {
        FlurryAndroid.setUserID(userId);
    }

    /// <summary>
    /// Sets your users age in years(between 0 and 110, inclusive).
    /// </summary>
    public static void SetAge(int age)
    {
        FlurryAndroid.setAge(age);
    }

    public static void SetLogEnabled(bool enable)
    {
        FlurryAndroid.setLogEnabled(enable);
    }
}
