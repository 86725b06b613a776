/*
 * On click, after the base handling, shows the popup panel and stops the main GUI manager's input,
 * so only the popup responds.
 */
using UnityEngine;

public class RemoveAdsButton : GUI3DButton {
	public GUI3DPanel PopupPanel;
	public GUI3DManager MainGUIManager;
	
	public override void OnClick (Vector3 position)
	{
		base.OnClick (position);
		if(PopupPanel != null) {
			if(MainGUIManager != null)
				MainGUIManager.CheckEvents = false;
			
			PopupPanel.SetVisible(true);
			PopupPanel.CheckEvents = true;
		}
	}
}
