/*
 * Manual test screen for the replay backend. An immediate-mode GUI sends save, load, best-list,
 * rank and description-update requests through FallingFredBackEnd, and each request answers
 * through its own callback. The callbacks write into the same fields the GUI draws, so a saved
 * replay's file name lands in the load field and a loaded replay's data lands in the save text
 * area, which lets one round trip be checked by hand.
 */
using UnityEngine;

public class BackEndTester : MonoBehaviour
{
	string dataToSave = string.Empty;
	string filename = string.Empty;
	string error = string.Empty;
	
	void OnGUI()
	{
		dataToSave = GUILayout.TextArea(dataToSave);
		// Save and Load are hidden while the backend reports busy, but the other three buttons are
		// always shown.
		if (!FallingFredBackEnd.IsBusy() &&
			GUILayout.Button("Save Replay"))
		{
			FallingFredBackEnd.SaveReplay(dataToSave, onSaveReplay);
		}
		
		filename = GUILayout.TextArea(filename);
		if (!FallingFredBackEnd.IsBusy() &&
			GUILayout.Button("Load Replay"))
		{
			FallingFredBackEnd.LoadReplay(filename, onLoadReplay);
		}
		
		if (GUILayout.Button("Get Bests Replay"))
		{
			FallingFredBackEnd.GetBestReplays(onGetBestReplay);
		}
		
		if (GUILayout.Button("Rank Replay"))
		{
			FallingFredBackEnd.RankReplay("rep_1292624204_1132742990.ff", 3, onRankReplay);
		}
		
		if (GUILayout.Button("Update Desc"))
		{
			FallingFredBackEnd.UpdateDesc("rep_1296677794_2090390333.ff", "lalala", onUpdateDesc);
		}
		
		// Shows the last error from any callback, and a later success does not clear it.
		GUILayout.Label(error);
	}
	
	private void onSaveReplay(string[] resdata, bool ok, string errmsg)
	{
		if (ok)
		{
			// The file name (the second result) fills the Load Replay field so the saved replay
			// can be fetched back.
			filename = resdata[1];
			Debug.Log(string.Format("fn: {0} link: {1}", resdata[1], resdata[0]));
		}
		else
		{
			error = errmsg;
			Debug.Log(errmsg);
		}
	}
	
	private void onLoadReplay(string[] resdata, bool ok, string errmsg)
	{
		if (ok)
		{
			dataToSave = resdata[0];
		}
		else
		{
			error = errmsg;
			Debug.Log(errmsg);
		}
	}
	
	private void onGetBestReplay(string[] fn, string[] desc, string[] names, string[] dif, bool ok, string errmsg)
	{
		if (ok)
		{
			for (int i=0; i<fn.Length; ++i)
			{
				Debug.Log(string.Format("fn: {0} desc: {1}", fn[i], desc[i]));
			}
		}
	}
	
	private void onRankReplay(string[] resdata, bool ok, string errmsg)
	{
		if (ok)
		{
			Debug.Log("ok");
		}
		else
		{
			error = errmsg;
			Debug.Log(errmsg);
		}
	}
	
	private void onUpdateDesc(string[] resdata, bool ok, string errmsg)
	{
		if (ok)
		{
			Debug.Log("ok");
		}
		else
		{
			error = errmsg;
			Debug.Log(errmsg);
		}
	}
}
