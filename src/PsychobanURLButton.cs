/*
 * Opens the address in AndroidURL when clicked.
 */
using UnityEngine;

public class PsychobanURLButton : GUI3DButton {
	public string URL;
	public string URL_HD;
	public string AndroidURL;
	
	public override void OnClick (Vector3 relativePosition)
	{
		Application.OpenURL(AndroidURL);
	}
}
