/*
 * Closes the popup the same way as ClosePopup, then sets the DontShowPopupRF preference to 1 even
 * when no panel is assigned.
 */
using UnityEngine;

public class DontShowItAgain : GUI3DButton {
	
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
		
		PlayerPrefs.SetInt("DontShowPopupRF", 1);
	}
}
