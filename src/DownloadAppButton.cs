/*
 * Runs the base URLButton click first, then closes the popup, gives input back to MainGUIManager
 * and sets the DownloadedRF preference to 1.
 */
using UnityEngine;

public class DownloadAppButton : URLButton {
	
	public GUI3DPanel PopupPanel;
	public GUI3DManager MainGUIManager;
	
	public override void OnClick(Vector3 position) {
		base.OnClick(position);
		if (PopupPanel != null) {
			if (MainGUIManager != null) {
				MainGUIManager.CheckEvents = true;
			}
			PopupPanel.SetVisible(false);
			PopupPanel.CheckEvents = false;
		}
		
		PlayerPrefs.SetInt("DownloadedRF", 1);
	}
}
