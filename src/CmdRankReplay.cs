/*
 * Sends a star rating for a replay file with op "rr", passing the star count as decimal text. It
 * returns whatever the server puts between <rr> and </rr>.
 */
using System;
using UnityEngine;	

/// <summary>
/// Class to handle command rank replay
/// </summary>
public class CmdRankReplay:CmdBackEnd
{
    private const string CMD_RANK_REPLAY = "rr";
    private const string CMD_RES_BEGIN = "<rr>";
    private const string CMD_RES_END = "</rr>";
		
    public CmdRankReplay(String token, String fn, int stars, CmdDlg cb)
    {
        cbfn = cb;
		
        WWWForm form = new WWWForm();
        form.AddField("op", CMD_RANK_REPLAY);
        form.AddField("tk", token);
        form.AddField("fn", fn);
        form.AddField("st", stars.ToString());
        
        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
        
        // Logged as soon as the request object is created, before any reply has arrived.
        Debug.Log("Sent");
    }
	
    protected override String[] parseData(String data)
    {
        // When the tags are missing, an empty string comes back and the call is still reported as
        // success.
        string[] ret = new string[1];
        ret[0] = string.Empty;
        int iBegin = data.IndexOf(CMD_RES_BEGIN);
        int iEnd = data.IndexOf(CMD_RES_END);
		
        if (iBegin != -1 && iEnd != -1)
        {
            ret[0] = data.Substring(iBegin +
                CMD_RES_BEGIN.Length,
                data.Length - (iBegin + CMD_RES_BEGIN.Length + (data.Length - iEnd)));
        }
        return ret;
    }
}
