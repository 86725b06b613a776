/*
 * A static front end that runs one backend request at a time and reports the result through a
 * caller-supplied delegate. Each public call saves its arguments in shared static fields and
 * starts a CmdGetToken. That token command's callback then replaces it with the real command, and
 * the final callback passes the result to the caller and clears the command. Commands advance only
 * through this component's Update, so an instance must be active in the scene. All operations
 * share one set of fields, so starting a new operation overwrites the previous one's arguments and
 * callback.
 */
using UnityEngine;



//
// Usage:
//
// FallingFredBackEnd.SaveReplay ( replayData, saveReplayDlg );
// FallingFredBackEnd.LoadReplay ( filename, loadReplayDlg );
// FallingFredBackEnd.GetBestReplays ( getBestReplays );
//

public class FallingFredBackEnd : MonoBehaviour {
	
	/// <summary>
	/// Holds the token command, then the command that replaces it. IsBusy and Update treat non-null
	/// as an operation in progress.
	/// </summary>
	static CmdBackEnd cmd = null;
	static CmdDlg cmdDlg = null;
	static CmdGetBestsReplays cmdGetBests = null;
	static CmdGetBestsDlg cmdGetBestsDlg = null;
	static string dataToSend;
	static string filename;
	/// <summary>
	/// Set by CancelOperation and reset by every new start. Each callback checks it first, so late
	/// results after a cancel are dropped without reaching the caller.
	/// </summary>
	static bool cancel;
	static string pName;
	static string repDesc;
	static int repDif;
	static int voteStars;
	static FallingFredBackEnd instance = null;
		
	void Awake() {
		instance = this;
	}
  
	void Update() {
		// cmd takes priority: a pending best-replays command is advanced only while cmd is null.
		if ( cmd != null ) {
			cmd.Update();
		}
		else if ( cmdGetBests != null ) {
			cmdGetBests.Update();
		}
	}
	
	public FallingFredBackEnd Instance {
		get { return instance; }
	}
	
	/// <summary>
	/// Same token-then-save chain as the full overload, with an empty name and description and
	/// difficulty 1.
	/// </summary>
	public static void SaveReplay ( string data, CmdDlg cb ) {
		cmdDlg = cb;
		dataToSend = data;
		cancel = false;
		pName = string.Empty;
		repDesc = string.Empty;
		repDif = 1;
		cmd = new CmdGetToken( new CmdDlg ( onGetToken2Save ) );
	}
	
	public static void SaveReplay ( string playerName, string replayDesc, int dif, string data, CmdDlg cb ) {
		cmdDlg = cb;
		dataToSend = data;
		cancel = false;
		pName = playerName;
		repDesc = replayDesc;
		repDif = dif;
		cmd = new CmdGetToken( new CmdDlg ( onGetToken2Save ) );
	}
	
	public static void LoadReplay ( string fn, CmdDlg cb ) {
		cmdDlg = cb;
		filename = fn;
		cancel = false;
		cmd = new CmdGetToken( new CmdDlg ( onGetToken2Load ) );
	}
	
	public static void GetBestReplays ( CmdGetBestsDlg cb ) {		
		cmdDlg = null;
		cmdGetBestsDlg = cb;
		cancel = false;
		// This operation needs no token, so it uses its own command slot and callback type.
		cmdGetBests = new CmdGetBestsReplays ( new CmdGetBestsDlg ( onGetReplays ) );
	}
	
		
	public static void RankReplay ( string fn, int stars, CmdDlg cb ) {
		cmdDlg = cb;
		filename = fn;
		cancel = false;
		voteStars = stars;
		cmd = new CmdGetToken( new CmdDlg ( onGetToken2Rank ) );
	}


	public static void UpdateDesc ( string fn, string desc, CmdDlg cb ) {
		cmdDlg = cb;
		filename = fn;
		repDesc = desc;
		cancel = false;
		cmd = new CmdGetToken( new CmdDlg ( onGetToken2UpdateDesc ) );
	}
	
	/// <summary>
	/// Nulling the commands stops Update from advancing them, and the cancel flag makes any
	/// callback that still fires return early.
	/// </summary>
	public static void CancelOperation () {
		cmdDlg = null;
		cmd = null;
		cmdGetBestsDlg = null;
		cmdGetBests = null;
		cancel = true;
	}
	
	public static bool IsBusy () {
		return cmd != null || cmdGetBests != null;
	}


	static void onGetToken2Save ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( ok ) {
			// The token is taken from the first result element. Assigning the save command to cmd
			// hands polling over from the token command.
			string token = resdata[0];
			cmd = new CmdSaveReplay ( token, pName, repDesc, repDif, dataToSend, new CmdDlg ( onSaveReplay ) );			
		} 
		else {
			Debug.Log ( string.Format ( "[BackEnd Error] msg: {0}", errmsg ) );
			// A token failure goes straight to the final handler, so the caller gets the error
			// through cmdDlg and cmd is cleared.
			onSaveReplay ( resdata, ok, errmsg );
		}
	}
	
	static void onGetToken2Load ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( ok ) {
			string token = resdata[0];
			cmd = new CmdLoadReplay ( token, filename, new CmdDlg ( onLoadReplay ) );			
		} 
		else {
			Debug.Log ( string.Format ( "[BackEnd Error] msg: {0}", errmsg ) );
			onLoadReplay ( resdata, ok, errmsg );
		}		
	}
	
	static void onGetToken2UpdateDesc ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( ok ) {
			string token = resdata[0];
			cmd = new CmdUpdateDesc ( token, filename, repDesc, new CmdDlg ( onUpdateDesc ) );			
		} 
		else {
			Debug.Log ( string.Format ( "[BackEnd Error] msg: {0}", errmsg ) );
			onUpdateDesc ( resdata, ok, errmsg );
		}		
	}
	
		
	static void onSaveReplay ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( cmdDlg != null ) {
			cmdDlg ( resdata, ok, errmsg );
		}
		// Clearing cmd ends the operation and makes IsBusy false unless a best-replays request is
		// pending.
		cmd = null;
	}
	
	static void onLoadReplay ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( cmdDlg != null ) {
			cmdDlg ( resdata, ok, errmsg );
		}
		cmd = null;
	}
	
	static void onGetToken2Rank ( string[] resdata, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}
		
		if ( ok ) {
			string token = resdata[0];			
			cmd = new CmdRankReplay ( token, filename, voteStars, new CmdDlg ( onRankReplay )  );			
		} 
		else {
			Debug.Log ( string.Format ( "[BackEnd Error] msg: {0}", errmsg ) );
			onRankReplay ( resdata, ok, errmsg );
		}		
	}
	
	static void onRankReplay ( string[] resdata, bool ok, string errmsg ) {
				
		if ( cancel ) {
			return;
		}
		
		if ( cmdDlg != null ) {
			cmdDlg ( resdata, ok, errmsg );
		}
		cmd = null;
	}
	
	/// <summary>
	/// Receives parallel arrays for file names, descriptions, names and difficulties, and forwards
	/// them unchanged.
	/// </summary>
	static void onGetReplays ( string[] fn, string[] desc, string[] names, string[] dif, bool ok, string errmsg ) {
		
		if ( cancel ) {
			return;
		}

		if ( cmdGetBestsDlg != null ) {
			cmdGetBestsDlg ( fn, desc, names, dif, ok, errmsg );
		}
		cmdGetBests = null;
	}

	
	static void onUpdateDesc ( string[] resdata, bool ok, string errmsg ) {
			
		if ( cancel ) {
			return;
		}
		
		if ( cmdDlg != null ) {
			cmdDlg ( resdata, ok, errmsg );
		}
		cmd = null;
	}
	
	
}
