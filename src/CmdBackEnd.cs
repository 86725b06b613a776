/*
 * Shared polling logic for backend commands. A subclass constructor posts the form and sets the
 * state to WAITING, and the owner then calls Update each frame until the reply arrives or 120
 * seconds of frame time pass. The reply reaches the callback either as parsed data or, when it
 * contains the error tag, as an error message.
 */
using System;
using UnityEngine;	

/// <summary>
/// Generic Class to handle commands back end
/// </summary>
public abstract class CmdBackEnd
{
    private const string CMD_ERR_BEGIN = "<err>";
    private const string CMD_ERR_END = "</err>";
    protected const int TIMEOUT = 120;

    protected WWW www;
    protected State state;
    protected float accumTime;
	
    /// <summary>
    /// Static, so every command subclass shares one callback, and constructing any command replaces
    /// it.
    /// </summary>
    protected static CmdDlg cbfn;
	
	protected enum State {NONE, WAITING}
	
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
                        cbfn(null, false, parseError(www.text));
                    }
                    else
                    {
                        cbfn(parseData(www.text), true, string.Empty);
                    }
                }
                state = State.NONE;	
			}
			else if (accumTime >= TIMEOUT)
			{
                if (cbfn != null)
                {
                    cbfn(null, false, "Timeout");
                }
                state = State.NONE;
			}		
		}
	}
	
	protected abstract String[] parseData(String data);
    private String parseError(String data)
    {
        int iBegin = data.IndexOf(CMD_ERR_BEGIN);
        int iEnd = data.IndexOf(CMD_ERR_END);

        if (iBegin != -1 && iEnd != -1)
        {
            // The length reduces to iEnd minus the content start: for "<err>bad</err>" it is 8 - 5
            // = 3, which gives "bad".
            return data.Substring(iBegin + CMD_ERR_BEGIN.Length,
                    data.Length - (iBegin + CMD_ERR_BEGIN.Length + (data.Length - iEnd)));
        }
        return data;
    }
}
