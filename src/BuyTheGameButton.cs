/*
 * Runs the base button click, then opens the game's web page in the browser.
 */
using UnityEngine;

public class BuyTheGameButton : GUI3DButton {
	
	public override void OnClick(Vector3 position) {
		base.OnClick(position);
		Application.OpenURL("http://www.telvenia.com");
	}
	
}
