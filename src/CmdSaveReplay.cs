/*
 * Uploads a replay with op "sr", sending the token, player name, description, numeric difficulty
 * and replay data as form fields. The reply is parsed into a short link and the stored file name.
 */
using System;
using UnityEngine;	

/// <summary>
/// Class to handle command save replay
/// </summary>
public class CmdSaveReplay:CmdBackEnd
{
    private const string CMD_SAVE_REPLAY = "sr";
    private const string CMD_RES_BEGIN = "<sr>";
    private const string CMD_RES_END = "</sr>";
    private const string CMD_SHORTURL_BEGIN = "<surl>";
    private const string CMD_SHORTURL_END = "</surl>";

    public CmdSaveReplay(String token, String playerName, String desc, int repDif, string data, CmdDlg cb)
    {
        cbfn = cb;
		
        WWWForm form = new WWWForm();
        form.AddField("op", CMD_SAVE_REPLAY);
        form.AddField("tk", token);
        form.AddField("pn", playerName);
        form.AddField("rd", desc);
        // The difficulty goes as decimal text, matching the codes 1, 2 and other that the load and
        // best-list parsers turn into labels.
        form.AddField("df", repDif.ToString());
        form.AddField("data", data);
        
        www = new WWW(BackEndConfig.BACKEND_URL, form);
        state = State.WAITING;
        accumTime = 0;
    }
	
    protected override String[] parseData(String data)
    {
        // Slot 0 holds the <surl> short link and slot 1 the <sr> result, which BackEndTester uses
        // as the file name for later loading. Each slot stays empty when its tags are missing.
        string[] ret = new string[2];
        ret[0] = string.Empty;
        ret[1] = string.Empty;
        int iBegin = data.IndexOf(CMD_SHORTURL_BEGIN);
        int iEnd = data.IndexOf(CMD_SHORTURL_END);
		
        if (iBegin != -1 && iEnd != -1)
        {
            ret[0] = data.Substring(iBegin +
                CMD_SHORTURL_BEGIN.Length,
                data.Length - (iBegin + CMD_SHORTURL_BEGIN.Length + (data.Length - iEnd)));
        }
        iBegin = data.IndexOf(CMD_RES_BEGIN);
        iEnd = data.IndexOf(CMD_RES_END);

        if (iBegin != -1 && iEnd != -1)
        {
            ret[1] = data.Substring(iBegin + CMD_RES_BEGIN.Length,
                data.Length - (iBegin + CMD_RES_BEGIN.Length + (data.Length - iEnd)));
        }
        return ret;
    }
}
