/*
 * Changes the description of a stored replay with op "ud", sending the token, file name and new
 * text. It returns the content of the <ud> tag as its one result.
 */
using System;
using UnityEngine;	

/// <summary>
/// Class to handle command update description
/// </summary>
public class CmdUpdateDesc:CmdBackEnd
{
    private const string CMD_UPDATE_DESC = "ud";
    private const string CMD_RES_BEGIN = "<ud>";
    private const string CMD_RES_END = "</ud>";
		
    public CmdUpdateDesc(String token, String fn, String desc, CmdDlg cb)
    {
        cbfn = cb;
		
        WWWForm form = new WWWForm();
        form.AddField("op", CMD_UPDATE_DESC);
        form.AddField("tk", token);
        form.AddField("fn", fn);
        form.AddField("rd", desc);
        
        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
    }
	
    protected override String[] parseData(String data)
    {
        // Defaults to an empty string, so a reply with neither the result tag nor the error tag
        // still reaches the callback as success.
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
