using UnityEngine;

/// <summary>
/// Runs the licence check on Android; on other platforms it goes straight on to loading the next
/// scene.
/// </summary>
public class ARMLicenseListener : MonoBehaviour {
	
	public string gameAppID;
	public GUIStyle loadingTextStyle;
	
	private Texture dlg;
	private Texture dlgMsg;
	
	private int resCode;	
	private bool showError = false;
	private bool loadMainMenuScene = false;
	private int loadingUpdateCount = 0;
	
	private bool retVal;
	private bool authorizing = true;
			
	void Start() {
		// this gameObject should survive Level Loads
		DontDestroyOnLoad(this);
		
		if (Application.platform == RuntimePlatform.Android) {
			authorizing = true;
			// The licence checker reports its result later through Response.
			retVal = LicenseManager.Authorize(gameAppID);
		}
		else {
			authorizing = false;
			loadMainMenuScene = true;
		}
	}
	
	void OnGUI() {
		
		if (authorizing) {
			GUI.Label(new Rect(4, Screen.height - 22, Screen.width, 22), "authorizing...");
		}
		
		if (showError) {
			if (dlgMsg != null) {
				GUI.DrawTexture(new Rect((Screen.width>>1) - (dlgMsg.width>>1), (Screen.height>>1) - (dlgMsg.height>>1), dlgMsg.width, dlgMsg.height), dlgMsg);
			}
			float width = 200;
			float height = 75;
			// draw OK button
			if (GUI.Button(new Rect((Screen.width>>1) - width / 2f, Screen.height - height - 10, width, height), "OK")) {
				Application.Quit();
			}						
		}						
		
		// OnGUI runs several times per frame, so the counter makes the level load start only once.
		if (loadMainMenuScene) {			
			loadingUpdateCount++;					
			// load next level only once
			if (loadingUpdateCount == 1) {
				Application.LoadLevel("CheckOpenFeint");
			}
			drawLoadingScreen();
		}
	}
	
	/// <summary>
	/// Only the licensed code (0) continues loading; any other code shows the error dialog.
	/// </summary>
	public void Response(string code) {
		resCode = int.Parse(code);
		loadMainMenuScene = resCode == 0;
		showError = resCode != 0;
		authorizing = false;
	}

	void drawLoadingScreen() {
	}
	
	/// <summary>
	/// Because the object persists across loads, the next scene must call this to stop the loading
	/// screen.
	/// </summary>
	public void HideLoadingMessage() {
		loadMainMenuScene = false;
	}
}
