using System;
using System.Linq;
using UnityEngine;
using System.Collections;

public class ReplayInit : MonoBehaviour {
    private bool    gotoReplayLoader;
    private bool    gotoBestsReplays;
    private bool    siteLockCheckFail;
	void Start () {
        // if we are in the editor, just load the ReplayLoader scene
        if (Application.isEditor) {
            Application.LoadLevel("ReplayLoader");
        }
        else {
            // checks that we are loading from the proper web site. If not, fail with message
            if (!Application.dataPath.StartsWith("http://www.studio-site.example")) {
                siteLockCheckFail = true;
                return;
            }
            
            // check if replay was passed to us from the game web site. If so, go to the ReplayLoader scene
            Hashtable urlVars = ParserSrcValue.ParseFullURL();
            // Only a replay argument containing ".ff" counts as a replay file; anything else opens
            // the bests list.
            if (urlVars.ContainsKey("replay") && ((String)urlVars["replay"]).IndexOf(".ff") != -1) {
                gotoReplayLoader = true;
            }
            else { // else, we are being loaded for bests replays page. Go to OtherReplays scene
                gotoBestsReplays = true;
            }
        }        
	}
    
    void OnGUI()
    {
        if (siteLockCheckFail) {
            GUI.Label(new Rect(10, 10, Screen.width - 10, 22), "Please, use this application from http://www.studio-site.example/fallingfred/");
        }
    }
	
	void Update () {
        if (gotoReplayLoader) {
            // Scene changes wait until the target scene has fully streamed.
            if (Application.GetStreamProgressForLevel("ReplayLoader") == 1.0f) {
                Application.LoadLevel("ReplayLoader");
                gotoReplayLoader = false;
            }
        }
        else if (gotoBestsReplays) {
            if (Application.GetStreamProgressForLevel("OtherReplays") == 1.0f) {
                Application.LoadLevel("OtherReplays");
                gotoBestsReplays = false;
            }
        }
    }
}
