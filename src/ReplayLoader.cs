/*
 * Loads a single replay on start-up. In the editor it uses a fixed test file. Otherwise it takes
 * the "replay" URL parameter, which must contain ".ff"; without one it goes to the OtherReplays
 * scene. The load callback stores the data and difficulty in ReplayInfo and flags the change of
 * scene. Update performs that change once the target scene has streamed.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

public class ReplayLoader : MonoBehaviour {
    private bool gotoInGameReplay;
    private bool gotoBestsReplays;
    /// <summary>
    /// This counts frames after InGameReplay has fully streamed. With 10, the scene loads on the
    /// tenth such frame.
    /// </summary>
    private int  counterToChangeScene = 10;
    
	void Start () {
        GameObject err = GameObject.Find("Error");
        err.renderer.enabled = false;
        
        // The filename is cleared first so that a previous value is not carried over.
        ReplayInfo.filename = string.Empty;
        
        // If we are in development/editor mode, use testing replay 
        if (Application.isEditor) {
            ReplayInfo.filename = "rep_1296254955_1563105345.ff";
            FallingFredBackEnd.LoadReplay(ReplayInfo.filename, new CmdDlg(onLoadReplay));
        }
        else { // else load it from website arguments "&replay=loggin_reptitle.ff"
            Hashtable urlVars = ParserSrcValue.ParseFullURL();
            if (urlVars.ContainsKey("replay") && ((String)urlVars["replay"]).IndexOf(".ff") != -1) {
                ReplayInfo.filename = (string)urlVars["replay"];
                FallingFredBackEnd.LoadReplay(ReplayInfo.filename, new CmdDlg(onLoadReplay));
            }
            else { // if there is no replay available, goto bests replays page (OtherReplays scene)
                gotoBestsReplays = true;
            }
        }
        
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(this);
    }
	
	void Update () {
        if (gotoInGameReplay) {
            if (Application.GetStreamProgressForLevel("InGameReplay") == 1.0f) {
                // The countdown only runs while streaming is complete.
                counterToChangeScene--;
                if (counterToChangeScene <= 0) {
                    Application.LoadLevel("InGameReplay");
                    gotoInGameReplay = false;
                }
            }
        }
        else if (gotoBestsReplays) {
            if (Application.GetStreamProgressForLevel("OtherReplays") == 1.0f) {
                Application.LoadLevel("OtherReplays");
                gotoBestsReplays = false;
            }
        }
    }
    
    private void onLoadReplay(string[] resdata, bool ok, string errmsg) {
        if (ok) {   
            ReplayInfo.data = resdata[0];
            ReplayInfo.difLevel = resdata[1];
            gotoInGameReplay = true;
        }
        else {
            // The replay data is cleared so that older data is not reused after a failure.
            ReplayInfo.data = string.Empty;
            
            GameObject err = GameObject.Find("Error");
            // Other error codes keep the Error label's existing text. The label is shown and the
            // Loading label is hidden.
            if (errmsg == "ERR_FILE_NOT_FOUND") {
                err.GetComponent<GUI3DText>().Text = "ERROR: REPLAY NOT FOUND ON SERVER";
            }
            err.renderer.enabled = true;
            GameObject loading = GameObject.Find("Loading");
            loading.renderer.enabled = false;
            Debug.Log(errmsg);
        }
    }
}
