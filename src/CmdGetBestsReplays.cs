/*
 * Requests the list of best replays and turns the reply into four parallel arrays: file names,
 * descriptions, player names and difficulty labels. The constructor posts op "gb" at once, and the
 * owner must call Update every frame. Update waits, times out and checks the error tag as
 * CmdBackEnd does, but with its own static callback that has a different signature. On success
 * parseData calls the callback with the arrays; on failure it gets four nulls, false and a
 * message.
 */
using System;
using UnityEngine;

/// <summary>
/// Class to handle command get bests replays
/// </summary>
public class CmdGetBestsReplays
{
    private const string CMD_ERR_BEGIN = "<err>";
    private const string CMD_ERR_END = "</err>";
    private const string CMD_GET_BESTS_REPLAYS = "gb";
    private const string CMD_RES_BEGIN = "<rep>";
    private const string CMD_RES_END = "</rep>";

    protected const int TIMEOUT = 120;

    protected WWW www;
    protected State state;
    protected float accumTime;
	
    /// <summary>
    /// Static, so a newer instance overwrites the callback of any earlier one that is still
    /// waiting.
    /// </summary>
    protected static CmdGetBestsDlg cbfn;

    protected enum State {NONE, WAITING}

    public CmdGetBestsReplays(CmdGetBestsDlg cb)
    {
        cbfn = cb;

        WWWForm form = new WWWForm();
        form.AddField("op", CMD_GET_BESTS_REPLAYS);
        
        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
    }
	
    public void Update()
    {
        if (state == State.WAITING)
        {
            accumTime += Time.deltaTime;
            if (www.isDone)
            {
                if (cbfn != null)
                {
                    if (www.text.IndexOf(CMD_ERR_BEGIN) != -1)
                    {
                        cbfn(null, null, null, null, false, parseError(www.text));
                    }
                    else
                    {
                        // parseData calls the callback itself, either with the results or with the
                        // "Unknown" failure.
                        parseData(www.text);
                    }
                }
                state = State.NONE;	
            }
            else if (accumTime >= TIMEOUT)
            {
                if (cbfn != null)
                {
                    cbfn(null, null, null, null, false, "Timeout");
                }
                state = State.NONE;
            }		
        }
    }

    private void parseData(String data)
    {
        int iBegin = data.IndexOf(CMD_RES_BEGIN);
        int iEnd = data.IndexOf(CMD_RES_END);

        if (iBegin != -1 && iEnd != -1)
        {
            string sReps = data.Substring(iBegin + CMD_RES_BEGIN.Length,
                data.Length - (iBegin + CMD_RES_BEGIN.Length + (data.Length - iEnd)));

            // Entries are split on <repsep> with empties dropped, so a trailing separator adds no
            // entry. Fields are split on <psep> with empties kept, so their positions stay fixed.
            // For example, "a.ff<psep>hi<psep><psep>2" gives the name Guest and the difficulty
            // Medium.
            string[] lreps = sReps.Split(new string[] { "<repsep>" }, StringSplitOptions.RemoveEmptyEntries);
            string[] retfn    = new string[lreps.Length];
            string[] retdesc  = new string[lreps.Length];
            string[] retnames = new string[lreps.Length];
            string[] retdif   = new string[lreps.Length];
            for (int j=0; j<lreps.Length; ++j)
            {
                string[] lfields = lreps[j].Split(new string[] { "<psep>" }, StringSplitOptions.None);
                retfn[j] = lfields[0];
                retdesc[j] = lfields[1];
                if (lfields.Length > 2 &&
                    lfields[2].Length > 0)
                    retnames[j] = lfields[2];
                else
                    retnames[j] = "Guest";
                // Code 1 maps to Easy, 2 to Medium and any other value to Hard, while an entry
                // with no fourth field counts as Easy.
                if (lfields.Length > 3)
                {
                    if (lfields[3] == "1")
                        retdif[j] = "Easy";
                    else if (lfields[3] == "2")
                        retdif[j] = "Medium";
                    else
                        retdif[j] = "Hard";
                }
                else
                {
                    retdif[j] = "Easy";
                }
            }

            cbfn(retfn, retdesc, retnames, retdif, true, string.Empty);
            return;
        }
        // Reached when either result tag is missing, which includes an empty reply.
        cbfn(null, null, null, null, false, "Unknown");
    }
    private String parseError(String data)
    {
        int iBegin = data.IndexOf(CMD_ERR_BEGIN);
        int iEnd = data.IndexOf(CMD_ERR_END); 

        if (iBegin != -1 && iEnd != -1)
        {
            return data.Substring(iBegin + CMD_ERR_BEGIN.Length,
                data.Length - (iBegin + CMD_ERR_BEGIN.Length + (data.Length - iEnd)));
        }
        return data;
    }
}
