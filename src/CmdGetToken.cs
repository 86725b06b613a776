/*
 * Asks the backend for a token with op "gt". Once CmdBackEnd.Update sees the reply, it returns the
 * text between <tk> and </tk> as the single result.
 */
using System;
using UnityEngine;	

/// <summary>
/// Class to handle command get token
/// </summary>
public class CmdGetToken:CmdBackEnd
{
    private const string CMD_GET_TOKEN = "gt";
    private const string CMD_RES_BEGIN = "<tk>";
    private const string CMD_RES_END = "</tk>";
		
    public CmdGetToken(CmdDlg cb)
    {
        cbfn = cb;
		
        WWWForm form = new WWWForm();
        form.AddField("op", CMD_GET_TOKEN);


        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
    }
	
    protected override String[] parseData(String data)
    {
        // The result defaults to an empty string, so a reply without both tags still counts as
        // success, with an empty token.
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
