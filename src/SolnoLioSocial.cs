/*
 * Bridges the Android Facebook and Twitter plugins to static events that the rest of the game can
 * subscribe to. On Awake the component hooks its instance handlers to the plugin managers' events
 * and survives scene loads. Each handler re-raises the matching static event and passes along the
 * error, list, string or object when its signature carries one. The static FB and TW methods
 * forward straight to plugin calls, so results of a login or post arrive later through these
 * events.
 */
using UnityEngine;
using System.Collections;

public class SolnoLioSocial : MonoBehaviour {
	
	
	public delegate void SocialNetworkingEventHandler();
	
	/// <summary>
	/// Static, so subscribers need no reference to the component; the events fire only while an
	/// instance with hooked handlers exists.
	/// </summary>
	public static event SocialNetworkingEventHandler 	twitterLogin;
	public static event SocialNetworkingErrorEventHandler twitterLoginFailed;
	public static event SocialNetworkingEventHandler twitterPost;
	public static event SocialNetworkingErrorEventHandler twitterPostFailed;
	
	/// <summary>
	/// Results of timeline and friend requests arrive as an untyped ArrayList.
	/// </summary>
	public delegate void SocialNetworkingArrayListEventHandler(ArrayList result);
	
	public static event SocialNetworkingArrayListEventHandler twitterHomeTimelineReceived;
	public static event SocialNetworkingErrorEventHandler twitterHomeTimelineFailed;
	
	public static event SocialNetworkingEventHandler facebookLogin;
	public static event SocialNetworkingErrorEventHandler facebookLoginFailed;
	public delegate void SocialNetworkingStringEventHandler(string result);
	public static event SocialNetworkingStringEventHandler facebookReceivedUsername;
	public static event SocialNetworkingErrorEventHandler facebookUsernameRequestFailed;
	public static event SocialNetworkingEventHandler facebookPost;
	public static event SocialNetworkingErrorEventHandler facebookPostFailed;
	public static event SocialNetworkingArrayListEventHandler facebookReceivedFriends;
	public static event SocialNetworkingErrorEventHandler facebookFriendRequestFailed;
	public static event SocialNetworkingEventHandler facebookDialogCompleted;
	public static event SocialNetworkingErrorEventHandler facebookDialogFailed;
	public static event SocialNetworkingEventHandler facebookDialogDidntComplete;
	/// <summary>
	/// facebookReceivedCustomRequest passes an untyped object, so subscribers cast it themselves.
	/// </summary>
	public delegate void SocialNetworkingObjectEventHandler(object result);
	public static event SocialNetworkingObjectEventHandler facebookReceivedCustomRequest;
	public static event SocialNetworkingErrorEventHandler facebookCustomRequestFailed;
	
	
	
	public static event SocialNetworkingEventHandler twitterInitializedEvent;
	
	
	/// <summary>
	/// Declared after the events that use it; C# resolves it regardless of order.
	/// </summary>
	public delegate void SocialNetworkingErrorEventHandler(string error);
	
	
	/// <summary>
	/// Subscriptions are never removed, so every instance that runs Awake adds another set, and
	/// each static event is then raised once per instance. The dialog success and failure events
	/// carry two handlers each, so one finished dialog raises both the dialog event and the post
	/// event.
	/// </summary>
	private void Init () {
	
		FacebookAndroidManager.authDidFailEvent 			 += facebookLoginDidFail;
		FacebookAndroidManager.authDidSucceedEvent 			 += facebookLoginSucceeded;
		FacebookAndroidManager.dialogDidFailEvent 			 += facebookDialogDidFailWithError;
		FacebookAndroidManager.dialogDidSucceedEvent 		 += facebookDialogDidComplete;
		FacebookAndroidManager.dialogWasCancelledEvent 		 += facebookDialogDidNotComplete;
		FacebookAndroidManager.dialogDidFailEvent 			 += facebookPostDidFail;
		FacebookAndroidManager.dialogDidSucceedEvent 		 += facebookPostSucceeded;

		TwitterAndroidManager.loginDidFailEvent 			 += twitterLoginDidFail;
		TwitterAndroidManager.loginDidSucceedEvent 			 += twitterLoginSucceeded;
		TwitterAndroidManager.requestFailedEvent 			 += twitterPostDidFail;
		TwitterAndroidManager.requestSucceededEvent			 += twitterPostSucceeded;
		TwitterAndroidManager.twitterInitializedEvent 		 += twitterInitialized;

	}
	
	public static void FBInit ( string applicationId ) {

		FacebookAndroid.init ( applicationId );
	}
	
	public static void FBLogout () {
		
		FacebookAndroid.logout ();
	}
	
	public static void FBShowPostMessageDialog () {
		
		FacebookAndroid.showPostMessageDialog ();
	}
	
	public static void FBShowPostMessageDialogWithOptions ( string message ) {
		
		// Passes null for the link, link name, image and caption.
		FacebookAndroid.showPostMessageDialogWithOptions ( message , null , null , null , null );
	}
	
	public static void FBShowPostMessageDialogWithOptions ( string message, string link, string linkName, string linkToImage, string caption ) {
		
		FacebookAndroid.showPostMessageDialogWithOptions ( message , link , linkName , linkToImage , caption );
	}
	
	public static void FBLogin () {
		
		// The login dialog requests the publish_stream and offline_access permissions.
		FacebookAndroid.showLoginDialog ( new string[] { "publish_stream" , "offline_access" } );
	}
	

	public static void TWInit ( string consumerKey , string consumerSecret ) {
		
		TwitterAndroid.init ( consumerKey , consumerSecret );
	}
	
	public static void TWLogin () {
		
		TwitterAndroid.showLoginDialog ();
	}
	
	/// <summary>
	/// The login and password are not used; it opens the same dialog as the parameterless overload.
	/// </summary>
	public static void TWLogin ( string login , string password ) {
		
		TwitterAndroid.showLoginDialog ();
	}
	
	public static void TWLogout () {
		
		TwitterAndroid.logout ();
	}
	
	/// <summary>
	/// Returns the plugin's answer directly instead of through an event.
	/// </summary>
	public static bool TWIsLoggedIn () {
		
		return TwitterAndroid.isLoggedIn ();
	}
	
	public static void TWPostStatusUpdate ( string message ) {
		
		TwitterAndroid.postUpdate ( message );
	}
	
	
	// Use this for initialization
	void Awake () {
		Debug.Log("Awake");
		Init ();
		// Keeps the component and its plugin subscriptions alive across scene loads.
		DontDestroyOnLoad (this);
		Debug.Log("End Awake");
	}
	
	public void twitterInitialized () {
		
		// A C# event with no subscribers is null, so each handler checks before raising to avoid a
		// NullReferenceException.
		if ( twitterInitializedEvent != null ) {
			
			twitterInitializedEvent ();
		}
	}
	
	/// <summary>
	/// The plugin's result string is dropped; subscribers learn only that the login succeeded.
	/// </summary>
	public void twitterLoginSucceeded ( string result ) {
		
		if ( twitterLogin != null ) {
			
			twitterLogin ();
		}
	}
	
	public void twitterLoginDidFail ( string error ) {
		
		if ( twitterLoginFailed != null ) {
			
			twitterLoginFailed ( error );
		}
	}
	
	/// <summary>
	/// The result object is dropped here as well.
	/// </summary>
	public void twitterPostSucceeded ( object result ) {
		
		if ( twitterPost != null ) {
			
			twitterPost ();
		}
	}
	

	public void twitterPostDidFail ( string error ) {
		
		if ( twitterPostFailed != null ) {
			
			twitterPostFailed ( error );
		}
	}

	
	public void twitterHomeTimelineDidFail ( string error ) {
		
		if ( twitterHomeTimelineFailed != null ) {
			
			twitterHomeTimelineFailed ( error );
		}
	}
	
	public void twitterHomeTimelineDidFinish ( ArrayList resultList ) {
		
		if ( twitterHomeTimelineReceived != null ) {
			
			twitterHomeTimelineReceived ( resultList );
		}
	}
	

	
	public void facebookLoginSucceeded () {
		
		if ( facebookLogin != null ) {
			
			facebookLogin ();
		}
	}
	

	public void facebookLoginDidFail ( string error ) {
		
		if ( facebookLoginFailed != null ) {
			
			facebookLoginFailed ( error );
		}
	}
	
	public void facebookDidReceiveUsername ( string username ) {
		
		if ( facebookReceivedUsername != null ) {
			
			facebookReceivedUsername ( username );
		}
	}
	

	public void facebookUsernameRequestDidFail ( string error ) {
		
		if ( facebookUsernameRequestFailed != null ) {
			
			facebookUsernameRequestFailed ( error );
		}
	}
	

	/// <summary>
	/// Subscribed to the dialog success event in Init, so it runs alongside
	/// facebookDialogDidComplete.
	/// </summary>
	public void facebookPostSucceeded () {
		
		if ( facebookPost != null ) {
			
			facebookPost ();
		}
	}
	

	/// <summary>
	/// Runs alongside facebookDialogDidFailWithError on every dialog failure and receives the same
	/// error string.
	/// </summary>
	public void facebookPostDidFail ( string error ) {
		
		if ( facebookPostFailed != null ) {
			
			facebookPostFailed ( error );
		}
	}
	
	public void facebookDidReceiveFriends ( ArrayList friends ) {
		
		if ( facebookReceivedFriends != null ) {
			
			facebookReceivedFriends ( friends );
		}
	}
	

	public void facebookFriendRequestDidFail ( string error ) {
		
		if ( facebookFriendRequestFailed != null ) {
			
			facebookFriendRequestFailed ( error );
		}
	}
	

	public void facebookDialogDidComplete () {
		
		if ( facebookDialogCompleted != null ) {
			
			facebookDialogCompleted ();
		}
	}
	

	public void facebookDialogDidNotComplete () {
		
		if ( facebookDialogDidntComplete != null ) {
			
			facebookDialogDidntComplete ();
		}
	}
	

	public void facebookDialogDidFailWithError ( string error ) {
		
		if ( facebookDialogFailed != null ) {
			
			facebookDialogFailed ( error );
		}
	}
	
	public void facebookDidReceiveCustomRequest ( object obj ) {
		
		if ( facebookReceivedCustomRequest != null ) {
			
			facebookReceivedCustomRequest ( obj );
		}
	}
	

	public void facebookCustomRequestDidFail ( string error ) {
		
		if ( facebookCustomRequestFailed != null ) {
			
			facebookCustomRequestFailed ( error );
		}
	}
	
}
