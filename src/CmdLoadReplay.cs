/*
 * Fetches a stored replay by file name, sending op "gr" with the token and the name. The reply
 * gives the replay data from the <gr> tag and a difficulty label from the <df> tag, and each is
 * empty when its tags are missing.
 */
using System;
using UnityEngine;	

/// <summary>
/// Class to handle command load replay
/// </summary>
public class CmdLoadReplay:CmdBackEnd
{
    private const string CMD_LOAD_REPLAY = "gr";
    private const string CMD_RES_BEGIN = "<gr>";
    private const string CMD_RES_END = "</gr>";
    private const string CMD_DF_BEGIN = "<df>";
    private const string CMD_DF_END = "</df>";
		
    public CmdLoadReplay(String token, String fn, CmdDlg cb)
    {
        cbfn = cb;
		
        WWWForm form = new WWWForm();
        form.AddField("op", CMD_LOAD_REPLAY);
        form.AddField("tk", token);
        form.AddField("fn", fn);
        
        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
    }
	
    protected override String[] parseData(String data)
    {
        // Slot 0 is the replay data and slot 1 the difficulty label; BackEndTester reads only slot
        // 0.
        string[] ret = new string[2];
        ret[0] = string.Empty;
        ret[1] = string.Empty;
        int iBegin = data.IndexOf(CMD_RES_BEGIN);
        int iEnd = data.IndexOf(CMD_RES_END);
		
        if (iBegin != -1 && iEnd != -1)
        {
            ret[0] = data.Substring(iBegin +
                CMD_RES_BEGIN.Length,
                data.Length - (iBegin + CMD_RES_BEGIN.Length + (data.Length - iEnd)));
        }
        iBegin = data.IndexOf(CMD_DF_BEGIN);
        iEnd = data.IndexOf(CMD_DF_END);
        if (iBegin != -1 && iEnd != -1)
        {
            string sDif = data.Substring(iBegin + CMD_DF_BEGIN.Length,
                data.Length - (iBegin + CMD_DF_BEGIN.Length + (data.Length - iEnd)));

            // Code 1 is Easy, 2 is Medium, and any other value, including an empty one, is Hard.
            if (sDif == "1")
                ret[1] = "Easy";
            else if (sDif == "2")
                ret[1] = "Medium";
            else
                ret[1] = "Hard";
        }
        return ret;
    }
}
