/*
 * Sends a rating equal to tag for the current replay file to the back end and hides the rank
 * display. Hovering passes the same value to the rank manager.
 */
using UnityEngine;

public class StarButton : GUI3DButton
{
	public int tag = 0;
	private RankManager rm;
	
	void Start ()
	{
		GameObject go = GameObject.Find("RankManager");
		rm = go.GetComponent<RankManager> ();
	}
		
	public override void OnClick(Vector3 pos)
	{
		FallingFredBackEnd.RankReplay( ReplayInfo.filename, tag, new CmdDlg(this.onRankReplay));
		rm.HideRank ();
	}
	
	public override void OnMouseOver()
	{
		rm.MouseOverStar(tag);
	}
		
	private void onRankReplay( string[] resdata, bool ok, string errmsg ) {
	}
}
