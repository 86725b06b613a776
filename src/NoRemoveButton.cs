/*
 * Cancel button of a delete confirmation. It hides the panel and re-enables the controls. It then
 * pops the two stack entries that YesRemoveButton would consume, a file path and a slot button,
 * and discards them.
 */
using UnityEngine;

public class NoRemoveButton : GUI3DButton {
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
		
		paramMgr.Pop();
		paramMgr.Pop();
	}
}
