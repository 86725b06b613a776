/*
 * Uploads the current replay, lets the player add a description, then opens a Facebook post
 * containing the replay link. OnClick swaps the share panel for the uploading panel and either
 * starts the upload or, when a link is already stored, goes straight to login. onSaveReplay stores
 * the link and file name. OnGUI shows the description box and sends the description after the
 * upload, and OnUpdateDescription then logs in. The failure and dialog callbacks set ready, which
 * Update consumes to close the uploading panel.
 */
using System;
using UnityEngine;

public class FacebookButton : GUI3DButton {
   public bool ShowDescription=true;
   public GUISkin Skin;
   public GUISkin SkinIphone4;
   public GUI3DPanel SharePanel;
   public GUI3DPanel UploadingPanel;
   public GUI3DPanel ReplayPanel;
   public GUI3DText ErrorText;


   ReplayManager replaySaver;
   string error = string.Empty;
   string filename = "test";

   private bool showLoginWindow = false;
   private bool msgWindow = false;
   private bool ready = false;
   private SolnoLioSocial.SocialNetworkingEventHandler onDialogCompleted, onDialogDidntComplete;
   private SolnoLioSocial.SocialNetworkingErrorEventHandler onLoginFailed, onPostFailed, onDialogFailed;


   public override void OnClick(Vector3 position) {
      base.OnClick(position);

      SharePanel.Visible = false;
      SharePanel.SetVisible(false);
      SharePanel.CheckEvents = false;
      UploadingPanel.Visible = true;
      UploadingPanel.SetVisible(true);
      UploadingPanel.CheckEvents = true;
      UploadingSign.Error = false;
      ErrorText.Text = string.Empty;


      // Resetting these flags restarts the upload, description and login chain for this click;
      // updatedDesc starts true, so nothing is sent before the first click.
      this.uploaded = false;
      this.updatedDesc = false;
      this.login = false;

      this.ready = false;

      // An empty stored link means nothing has been uploaded yet; otherwise the stored link is
      // reused and the upload is skipped.
      if (GlobalParameters.Instance.LastReplayLink == string.Empty) {
         string data = replaySaver.GetReplayString();

         string user = "Guest";

         // The player's name replaces Guest only on the iPhone player with the social service
         // online and available.
         if (Application.platform == RuntimePlatform.IPhonePlayer && SolnoLio.IsOnline() && SolnoLio.IsSocialNetworkServiceAvailable()) {
            user = SolnoLio.GetPlayerName();
         }

         int difficulty;

         // Matches the level case-insensitively: Easy is 1, Medium is 2, and any other value
         // counts as 3.
         if (0 == string.Compare(GameLogic.Instance.level, "Easy", true))
         {
             difficulty = 1;
         }
         else if (0 == string.Compare(GameLogic.Instance.level, "Medium", true))
         {
             difficulty = 2;
         }
         else 
         {
             difficulty = 3;
         }

         FallingFredBackEnd.SaveReplay(user, string.Empty, difficulty, data, onSaveReplay);
         this.showDescWindow = true;
      } else {
         SolnoLioSocial.FBLogin();
      }
   }

   private void onSaveReplay(string[] resdata, bool ok, string errmsg) {
      if (ok) {
         this.uploaded = true;
         // resdata[0] is the replay link and resdata[1] the file name that UpdateDesc later
         // targets.
         GlobalParameters.Instance.LastReplayLink = resdata[0];
         filename = resdata[1];

         Debug.Log(string.Format("filename: {0}", filename));
      } else {
         // On failure uploaded stays false, so the description is never sent and login never
         // starts; the error shows on the uploading panel.
         UploadingSign.Error = true;
         ErrorText.Text = "Error: " + errmsg;
         Debug.Log(errmsg);
      }
   }

   /// <summary>
   /// Because this field is static, the login handler below is added once for all instances rather
   /// than on every Start.
   /// </summary>
   private static bool setDelegates = true;
   void Start() {
      replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;

      Debug.Log("Start");

      if (setDelegates) {
         // Picks one of the configured messages at random and posts it followed by the stored
         // replay link.
         SolnoLioSocial.facebookLogin += () => {
            int rand = UnityEngine.Random.Range(0, GlobalParameters.Instance.SocialNetworkMessages.Length);
            string msg = GlobalParameters.Instance.SocialNetworkMessages[rand];
            int pic = UnityEngine.Random.Range(1, 5);
             string picPath = string.Format("http://media.example/fallingfred/miniscreens/ff-scr-0{0}.png", pic);

            SolnoLioSocial.FBShowPostMessageDialogWithOptions(msg + " " + GlobalParameters.Instance.LastReplayLink);
         };
         setDelegates = false;
      }


      // These handlers are added on every Start and removed in OnDestroy, so only the live button's
      // handlers run.
      SolnoLioSocial.facebookLoginFailed += onLoginFailed = (string error) => {
        this.ready = true;
      };

      // Each handler is stored in a field as it is added, so OnDestroy can remove the same
      // delegate. A completed dialog also logs a share event carrying the current avatar.
      SolnoLioSocial.facebookDialogCompleted += onDialogCompleted = () => {
         this.ready = true;
         // Logging
         SolnoLioFlurry.LogEvent("EventWithParams", new System.Collections.Generic.Dictionary<string, string>() { { "Share_FB", GameLogic.Instance.currentAvatar } });
      };

      SolnoLioSocial.facebookPostFailed += onPostFailed = (string error) => {
         this.ready = true;
      };

      SolnoLioSocial.facebookDialogFailed += onDialogFailed = (string error) => {
         this.ready = true;
      };

      SolnoLioSocial.facebookDialogDidntComplete += onDialogDidntComplete = () => {
         this.ready = true;
      };

      // A 960-pixel-wide screen switches to the larger skin and scales every OnGUI size by 1.5, so
      // the 350x130 box becomes 525x195.
      if (Screen.width == 960) {
         multiplier = 1.5f;
         Skin = SkinIphone4;
      }

   }

   void OnDestroy() {
      SolnoLioSocial.facebookLoginFailed -= onLoginFailed;
      SolnoLioSocial.facebookDialogCompleted -= onDialogCompleted;
      SolnoLioSocial.facebookPostFailed -= onPostFailed;
      SolnoLioSocial.facebookDialogFailed -= onDialogFailed;
      SolnoLioSocial.facebookDialogDidntComplete -= onDialogDidntComplete;
   }


   void Update() {
      // Clears ready so this runs once per callback, then hides the uploading panel and re-enables
      // input on the replay panel.
      if (ready) {
         ready = false;
         UploadingPanel.Visible = false;
         UploadingPanel.SetVisible(false);
         UploadingPanel.CheckEvents = false;
         ReplayPanel.CheckEvents = true;
         UploadingSign.Error = false;
         ErrorText.Text = string.Empty;
      }
   }
   bool showDescWindow = false;

   private Rect r = new Rect(0, 0, 150, 200);
   private string desc = string.Empty;
   private float multiplier = 1;
   private bool updatedDesc = true;
   private bool uploaded = false;
   private bool login = false;
   private void OnGUI() {

      if (this.UploadingPanel.Visible) {
         GUI.skin = Skin;

         if (showDescWindow && ShowDescription) {
            r.width = 350 * multiplier;
            r.height = 130 * multiplier;
            // Centres the box horizontally and places it 50 pixels above the vertical centre; the
            // fields inside are inset by 25 scaled pixels.
            r.x = Screen.width / 2 - r.width / 2;
            r.y = Screen.height / 2 - r.height / 2 - 50;

            GUI.Box(r, "Share Replay");
            r.x += 25 * multiplier;
            r.y += 25 * multiplier;
            r.width = 300 * multiplier;
            r.height = 25 * multiplier;
            GUI.Label(r, "Description");
            r.y += 25 * multiplier;
            this.desc = GUI.TextField(r, this.desc);
            r.y += 40 * multiplier;
            r.height = 30 * multiplier;
            r.width = 90 * multiplier;
            r.x = Screen.width / 2 - r.width / 2;
            if (GUI.Button(r, "Upload")) {
               showDescWindow = false;
            }
         } else if (uploaded && !updatedDesc) {
            updatedDesc = true;
            FallingFredBackEnd.UpdateDesc(filename, desc, OnUpdateDescription);
         }
      }
   }

   private void OnUpdateDescription(string[] resdata, bool ok, string errmsg) {
      // Logs in whatever the result of the description update, and only once per click.
      if (!login) {
         login = true;
         SolnoLioSocial.FBLogin();
      }
   }

}
