/*
 * On release, hides PopupPanel and stops its event checks, handing input back to MainGUIManager
 * when that is set.
 */
using UnityEngine;

public class ClosePopup : GUI3DButton {
	
	public GUI3DPanel PopupPanel;
	public GUI3DManager MainGUIManager;
	
	public override void OnRelease() {
		if (PopupPanel != null) {
			if (MainGUIManager != null) {
				MainGUIManager.CheckEvents = true;
			}
			PopupPanel.SetVisible(false);
			PopupPanel.CheckEvents = false;
		}		
	}
}
