/*
 * Lists the best replays and starts the chosen one. Start clears the labels and asks the back end
 * for the list. Its callback fills the labels and keeps each filename and difficulty. LoadReplay,
 * called with a button's index, requests that replay. On success the replay's callback stores the
 * data in ReplayInfo and sets a flag, and Update loads InGameReplay once that scene has finished
 * streaming. isLoading blocks clicks while a request is pending.
 */
using UnityEngine;

public class ReplayBestEntriesLoader : MonoBehaviour {
    string[]    replayFns;
    string[]    replayDif;
    
    public GUI3DText[]  replayEntries;
    public GUI3DText[]  replayPlayerEntries;
    public GUI3DText    loading;
    public GUI3DText    loadingError;
        
    private bool        initLabels;
    private bool        isLoading;
    private bool        gotoInGameReplay;
    
	void Start () {
        for (int i = 0; i < replayEntries.Length; i++) {
            replayEntries[i].Text = string.Empty;
            replayPlayerEntries[i].Text = string.Empty;
        }
        loading.Text = "LOADING ENTRIES...";        
        isLoading = true;
        FallingFredBackEnd.GetBestReplays(new CmdGetBestsDlg(onGetBestReplays));
    }
	void Update () {
        // The error label is hidden once, on the first frame.
        if (!initLabels) {
            loadingError.renderer.enabled = false;
            initLabels = true;
        }
        
        // The scene is loaded only once it has fully streamed. Clearing the flag makes the load
        // happen once.
        if (gotoInGameReplay && Application.GetStreamProgressForLevel("InGameReplay") == 1.0f) {
            isLoading = false;
            loading.renderer.enabled = false;
            Application.LoadLevel("InGameReplay");
            gotoInGameReplay = false;
        }
    }
    
    private void onGetBestReplays(string[] fn, string[] desc, string[] names, string[] dif, bool ok, string errmsg) {
        isLoading = false;
        if (ok) {
            // The label arrays must have at least as many entries as the back end returns.
            replayFns = new string[fn.Length];
            replayDif = new string[fn.Length];
            for (int i = 0; i < fn.Length; i++) {
                replayFns[i] = fn[i];
                // Long text is clipped to 22 characters plus "...". A 30-character description
                // therefore shows as 25 characters.
                if (desc[i].Length > 25) {
                    replayEntries[i].Text = desc[i].Substring(0, 22) + "...";
                }
                else {
                    replayEntries[i].Text = desc[i];
                }
                
                // Player names follow the same rule with a 15-character limit: 12 characters plus
                // "...".
                if (names[i].Length > 15) {
                    replayPlayerEntries[i].Text = names[i].Substring(0, 12) + "...";
                }
                else {
                    replayPlayerEntries[i].Text = names[i];
                }
                
                replayDif[i] = dif[i];
            }
            
            loading.renderer.enabled = false;
        }
        else {
            // As for a failed replay load: the error label shows the text it already holds.
            loading.renderer.enabled = false;
            loadingError.renderer.enabled = true;
        }
    }

    public void LoadReplay(int repNumber) {
        // Clicks are ignored while the list or a replay is still loading.
        if (isLoading) {
            return;
        }
        
        loadingError.renderer.enabled = false;
        // Nothing happens if the list has not arrived or the index is past the returned entries.
        if (replayFns != null && repNumber < replayFns.Length) {
            loading.Text = "LOADING REPLAY...";
            loading.renderer.enabled = true;
            isLoading = true;
            ReplayInfo.filename = replayFns[repNumber];
            FallingFredBackEnd.LoadReplay(replayFns[repNumber], new CmdDlg(onLoadReplay));
        
        }
    }
    
    private void onLoadReplay(string[] resdata, bool ok, string errmsg) {
        if (ok) {
            ReplayInfo.data = resdata[0];
            ReplayInfo.difLevel = resdata[1];
            Debug.Log(string.Format("Dif is {0}", ReplayInfo.difLevel));
            // isLoading stays true so that further clicks are ignored until the scene changes.
            gotoInGameReplay = true;
        }
        else {
            isLoading = false;
            
            loading.renderer.enabled = false;
            // Other error codes leave the label's existing text unchanged.
            if (errmsg == "ERR_FILE_NOT_FOUND") {
                loadingError.Text = "ERROR: REPLAY NOT FOUND ON SERVER";
            }
            loadingError.renderer.enabled = true;
            Debug.Log(errmsg);
        }
    }
        
    public bool IsLoading() {
        return isLoading;
    }
}
