/*
 * Confirms a delete. It hides the confirmation panel and re-enables the controls, then pops a file
 * path and, beneath it, a LoadSlotButton from the scene parameters. It deletes the file if it
 * exists, then hides and deactivates that slot button.
 */
using UnityEngine;
using System.IO;

public class YesRemoveButton : GUI3DButton {
	public GUI3DPanel AreYouSurePanel;
	public GUI3DManager Controls;
	private SceneParamsManager paramMgr;
	
	public void Start() {
		paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
	}
	
	public override void OnRelease () {
		if(AreYouSurePanel != null) {
			if(Controls!=null)
				Controls.CheckEvents = true;
			
			AreYouSurePanel.SetVisible(false);
			AreYouSurePanel.CheckEvents = false;
		}
		
		// The path must be on top of the stack and the slot button beneath it; any other order
		// fails on these casts.
		string path = (string)paramMgr.Pop();
		
		Debug.Log("Erasing: " + path);
		if(File.Exists(path))
			File.Delete(path);
			
		LoadSlotButton button = (LoadSlotButton)paramMgr.Pop();
		
		button.renderer.enabled = false;
		button.buttonActive = false;
	}
}
