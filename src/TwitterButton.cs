/*
 * Drives sharing a replay on Twitter. A click hides the share panel and shows an uploading panel.
 * Then it either uploads the replay to the back end and asks for a description, or, when a link
 * from an earlier upload exists, goes straight to login or to the message window. Social callbacks
 * subscribed in Start set flags that OnGUI reads to choose which immediate-mode window to draw,
 * and Update closes everything once a post succeeds. OnDestroy detaches the handlers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TwitterButton : GUI3DButton
{
	public GUISkin Skin;
	public GUISkin SkinIphone4;
	
	public GUI3DPanel SharePanel;
	public GUI3DPanel UploadingPanel;
	public GUI3DPanel ReplayPanel;
	
	public GUI3DText ErrorText;
	
	private ReplayManager replaySaver;
	
	private bool showLoginWindow = false;
	private bool msgWindow = false;
	
	private bool ready = false;
	
	private bool showDescWindow;
	
	private bool uploaded = false;
	private bool updatedDesc = false;

	private string error = string.Empty;
	
	/// <summary>
	/// Scales every window size and offset; it becomes 1.5 on a 960-pixel-wide screen.
	/// </summary>
	private float multiplier = 1;
	
	private string filename = string.Empty;
	
	/// <summary>
	/// A single rectangle is reused and moved step by step to lay out every control in OnGUI.
	/// </summary>
	private Rect r = new Rect( 0, 0, 150, 200);
	
	private string username = string.Empty;
	
	private string password = string.Empty;
	
	private string msg = string.Empty;
	
	private string desc = string.Empty;
	
	private SolnoLioSocial.SocialNetworkingEventHandler onLogin, onPost;
	private SolnoLioSocial.SocialNetworkingErrorEventHandler onLoginFailed, onPostFailed;
	
	// Use this for initialization
	void Start ()
	{
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		
		Debug.Log("Start");
		// Each handler is kept in a field so that OnDestroy can remove the same delegate from the
		// static events.
		SolnoLioSocial.twitterLogin += onLogin = delegate() 
		{
			error = string.Empty;
			showLoginWindow = false;
			msgWindow = true;
		};
		// The error argument is not used here; a fixed message is shown instead.
		SolnoLioSocial.twitterLoginFailed += onLoginFailed = delegate(string error) 
		{
			this.error = "Invalid User or Password";
		};
		SolnoLioSocial.twitterPost += onPost = delegate() 
		{
			// This only raises a flag; Update then resets the panels and flags.
			ready = true;
			
			Dictionary<string,string> flurryDict = new Dictionary<string, string>();
			flurryDict.Add("Share_TW", GameLogic.Instance.currentAvatar);
			
			SolnoLioFlurry.LogEvent("EventWithParams", flurryDict);
		};
		SolnoLioSocial.twitterPostFailed += onPostFailed = delegate(string error) 
		{
			this.error = error;
		};
				
		// Only a screen exactly 960 pixels wide switches to the larger skin and the 1.5 scale.
		if(Screen.width == 960)
		{
			multiplier = 1.5f;
			Skin = SkinIphone4;
		}
				

	}
	
	void OnDestroy()
	{
		SolnoLioSocial.twitterLogin -= onLogin;
		SolnoLioSocial.twitterLoginFailed -= onLoginFailed;
		SolnoLioSocial.twitterPost -= onPost;
		SolnoLioSocial.twitterPostFailed -= onPostFailed;
	}
	
	/**
	 * Show login/message window 
	 * Hide panels
	 * Start upload of replay info
	 */
	public override void OnClick(Vector3 position)
	{
		base.OnClick(position);
		
		SharePanel.Visible = false;
		SharePanel.SetVisible(false);
		SharePanel.CheckEvents = false;
		
		ReplayPanel.CheckEvents = false;
		
		UploadingPanel.Visible = true;
		UploadingPanel.SetVisible(true);
		UploadingPanel.CheckEvents = true;
		
		UploadingSign.Error = false;
		ErrorText.Text = string.Empty;
		
		uploaded = false;
		updatedDesc = false;
		// An empty link means this replay has not been uploaded yet, so it is uploaded first;
		// otherwise the stored link is reused.
		if(GlobalParameters.Instance.LastReplayLink == string.Empty)
		{
			// Save replay string to database
			string replay = replaySaver.GetReplayString();
			// The name stays Guest unless the game runs on iPhone, is online and has the social
			// service available.
			string playerName = "Guest";
			if(Application.platform == RuntimePlatform.IPhonePlayer && SolnoLio.IsOnline() && SolnoLio.IsSocialNetworkServiceAvailable())
			{
				playerName = SolnoLio.GetPlayerName();
			}
			
			// The difficulty name maps to 1, 2 or 3; any other name keeps 1.
			int lvl = 1;
			switch(GameLogic.Instance.level)
			{
			case "Easy":lvl=1;break;
			case "Medium":lvl=2;break;
			case "Hard":lvl=3;break;
			}
			
			FallingFredBackEnd.SaveReplay( playerName, string.Empty, lvl, replay, new CmdDlg(this.onSaveReplay));
			// The description window shows while the upload runs. OnGUI sends the description only
			// after the upload has succeeded and Upload has been pressed.
			showDescWindow = true;
		}
		else if(SolnoLio.IsOnline() && SolnoLio.IsSocialNetworkServiceAvailable())
		{
			//If not logged in, show twitter login view
			//Else show message window
			if(!SolnoLioSocial.TWIsLoggedIn())
			{
				showLoginWindow = true;
			}
			else
			{
				msgWindow = true;
			}
		}
		
		// Get random message
		int rand = UnityEngine.Random.Range(0,GlobalParameters.Instance.SocialNetworkMessages.Length);
		// Integer Random.Range excludes its maximum, so rand always indexes inside the messages
		// array.
		msg = GlobalParameters.Instance.SocialNetworkMessages[rand];
	}
	
	/**
	 * Verify if the sharing process was successful
	 * Show replay panel and hide upload panel
	 */
	private void Update()
	{
		// Runs after a successful post. It resets every flag and returns input from the uploading
		// panel to the replay panel.
		if(ready)
		{
			ready = false;
			error = string.Empty;
			showLoginWindow = false;
			msgWindow = false;
			uploaded = false;
			updatedDesc = false;
			
			UploadingPanel.Visible = false;
			UploadingPanel.SetVisible(false);
			UploadingPanel.CheckEvents = false;
			
			ReplayPanel.CheckEvents = true;
			
			UploadingSign.Error = false;
			ErrorText.Text = string.Empty;
		}
	}
	
	/**
	 * Draw the Twitter Login Window, if needed
	 * Draw the description window, if needed
	 * Draw the message window, if needed
	 */
	public void OnGUI()
	{
		// Nothing is drawn unless the uploading panel is visible.
		if(UploadingPanel.Visible)
		{
			GUI.skin = Skin;
			if(showDescWindow)
			{
				r.width  = 350 * multiplier;
				r.height = 130 * multiplier;
	    	 	// Centers the box horizontally and places it 50 pixels above the vertical center.
	    	 	// For example, on a 960x640 screen with multiplier 1.5, the box is 525x195 at x
	    	 	// 217.5, y 172.5.
	    	 	r.x      = Screen.width / 2 - r.width / 2;
	    	 	r.y      = Screen.height / 2 - r.height / 2 - 50;
				GUI.Box(r, "Share Replay");
				
				r.x 	+= 25 * multiplier;
				r.y 	+= 25 * multiplier;
				r.width  = 300 * multiplier;
				r.height = 25 * multiplier;
				GUI.Label(r, "Description");
				
				r.y += 25 * multiplier;
				desc = GUI.TextField(r, desc);
				
				r.y += 40 * multiplier;
				r.height = 30 * multiplier;
				r.width = 90 * multiplier;
				r.x = Screen.width / 2 - r.width / 2;
				if(GUI.Button(r, "Upload"))
				{
					showDescWindow = false;
				}
			}
			else
			{
				// The description is sent once per click, after the upload succeeds; its reply
				// then opens login or the message window.
				if(uploaded && !updatedDesc)
				{
					updatedDesc = true;
					FallingFredBackEnd.UpdateDesc(filename, desc, new CmdDlg(this.OnUpdateDescription));
				}
				
				if(showLoginWindow)
				{
					// The flag is cleared before the call so the login is launched only once, not
					// on every GUI pass.
					showLoginWindow = false;
					SolnoLioSocial.TWLogin();
				}
				
				if(msgWindow)
				{
					r.width  = 350 * multiplier;
					r.height = 130 * multiplier;
		    	 	r.x      = Screen.width / 2 - r.width / 2;
		    	 	r.y      = Screen.height / 2 - r.height / 2 - 50;
					GUI.Box(r, "Twitter share");
					
					r.x 	+= 25 * multiplier;
					r.y 	+= 25 * multiplier;
					r.width  = 300 * multiplier;
					r.height = 25 * multiplier;
					GUI.Label(r, "Publish message");
					
					r.y += 25 * multiplier;
					// The length cap leaves room for a space and the link within 140 characters; a
					// 20-character link allows 119.
					msg = GUI.TextField(r, msg, 140 - GlobalParameters.Instance.LastReplayLink.Length - 1);
					
					r.y += 40 * multiplier;
					r.height = 30 * multiplier;
					r.width = 90 * multiplier;
					if(GUI.Button(r, "Publish"))
					{
						// The link is added to the post, not to msg, so pressing Publish again after a
						// failure sends it once.
						SolnoLioSocial.TWPostStatusUpdate(msg + " " + GlobalParameters.Instance.LastReplayLink);
					}
					// Cancel sits 110 scaled pixels to the right of Publish; the offset is undone
					// afterwards so the error label lines up under Publish.
					r.x += 110 * multiplier;
					if(GUI.Button(r, "Cancel"))
					{
						UploadingPanel.Visible = false;
						UploadingPanel.SetVisible(false);
						UploadingPanel.CheckEvents = false;
						
						ReplayPanel.CheckEvents = true;
						
						UploadingSign.Error = false;
						ErrorText.Text = string.Empty;
						
						msgWindow = false;
					}
					r.x -= 110 * multiplier;
					
					r.y += 25 * multiplier;
					r.width = 200 * multiplier;
					r.height = 30 * multiplier;
					GUI.Label(r, error);
				}
			}
		}
	}
	
	void onSaveReplay( string[] resdata, bool ok, string errmsg ) 
	{
		if ( ok )
		{
			// resdata[0] is the link reused by later shares and by the status post; resdata[1] is
			// the back-end file name that UpdateDesc needs.
			GlobalParameters.Instance.LastReplayLink = resdata[0];	
			filename = resdata[1];
			uploaded = true;
			Debug.Log(string.Format("filename: {0}", filename));
		} else 
		{
			// On failure uploaded stays false, so neither the description update nor the share
			// window opens; the error stays shown on the uploading panel.
			UploadingSign.Error = true;
			ErrorText.Text = "Error: " + errmsg;
			Debug.Log(errmsg);
		} 
	}
	
	void OnUpdateDescription( string[] resdata, bool ok, string errmsg )
	{
		// Runs whatever the update result was, moving on to login or to the message window.
		if(!SolnoLioSocial.TWIsLoggedIn())
		{
			showLoginWindow = true;
		}
		else
		{
			msgWindow = true;
		}
	}
}
