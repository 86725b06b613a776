/*
 * Shows one replay save slot and lets the player load it or ask to remove it. Awake finds the
 * confirm panel, prompt text and loader GUI by name, builds the slot's file names, creates a
 * SceneLoader and SceneParamsManager if none exist, and marks the button active only when the
 * replay file exists. A short press pushes the file name and a load request, then loads the InGame
 * scene. Holding for a second pushes this button and the full path, then opens the confirmation
 * panel.
 */
using UnityEngine;
using System.IO;

public class LoadSlotButton : GUI3DButton {
	
	public int SlotId;
	public GUI3DManager ReplayLoaderGUI;
	public GUI3DPanel AreYouSurePanel;
	public GUI3DText RemoveReplayText;
	
	private SceneParamsManager paramsMgr;
	private SceneLoader loader;
	public bool buttonActive = false;
	
	private bool firstUpdate = true;
	
	private string filename;
	
	private string pathfilename;
	private string screenshotFile;
	
	public bool LoadingScreen = true;
	
	private float pressedTime;
	private int textLength;
	
	protected override void Awake() {
		base.Awake();
		GameObject obj = GameObject.Find("AreYouSurePanel");
		AreYouSurePanel = obj.GetComponent<GUI3DPanel>();
		obj = GameObject.Find("RemoveReplayText");
		if (obj != null) {
			RemoveReplayText = obj.GetComponent<GUI3DText>();
			// The prompt's original length is kept so each long press can cut the text back to its
			// base before appending the slot number.
			textLength = RemoveReplayText.Text.Length;
		}
		obj = GameObject.Find("ReplayLoaderGUI");
		ReplayLoaderGUI = obj.GetComponent<GUI3DManager>();
		
		// filename is the bare name pushed for loading; pathfilename is the full path checked for
		// existence and pushed with the confirmation panel.
		filename = "slot" + SlotId + ".replay";
		screenshotFile = "slot" + SlotId.ToString() + ".png";
		
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		if (loader == null) {
			GameObject newLoaderObj = new GameObject();
			newLoaderObj.AddComponent<CameraFade>();
			loader = newLoaderObj.AddComponent<SceneLoader>();
		}
		paramsMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		if (paramsMgr == null) {
			GameObject newObj = new GameObject();
			paramsMgr = newObj.AddComponent<SceneParamsManager>();
		}
		
		string physicalScreenshotFile;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			pathfilename = IPhonePaths.Documents() + "/slot" + SlotId + ".replay";
			physicalScreenshotFile = IPhonePaths.Documents() + "/" + screenshotFile;
		} else {
			pathfilename = Application.persistentDataPath + "/slot" + SlotId + ".replay";
			physicalScreenshotFile = Application.persistentDataPath + "/" + screenshotFile;
		}
		
		buttonActive = File.Exists(pathfilename);
		
		if (buttonActive) {
			SetTexture();
		} else {
			renderer.enabled = false;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Start hides every slot; Update's first frame shows it again only if buttonActive is set.
		renderer.enabled = false;
	}
	
	void SetTexture() {
		renderer.enabled = true;
	}
	
	void Update () {
		if (firstUpdate) {
			if (!buttonActive) {
				renderer.enabled = false;
			} else {
				renderer.enabled = true;
			}
			firstUpdate = false;
		}
	}
	
	public override void OnClick(Vector3 position) {
		base.OnClick(position);
		pressedTime = 0f;
	}
	
	public override void OnPress(Vector3 position) {
		if (buttonActive) {
			pressedTime += Time.deltaTime;
			// Time adds up across OnPress calls and is reset in OnClick; at one second the prompt
			// opens and the count restarts, so holding reopens it about once a second.
			if (pressedTime >= 1f) {
				pressedTime = 0f;
				paramsMgr.Push(this);
				paramsMgr.Push(pathfilename);
				if (RemoveReplayText != null) {
					// The shown number counts from 1, so SlotId 0 appends " 1?" to the base text.
					RemoveReplayText.Text = RemoveReplayText.Text.Substring(0, textLength) + " " + (SlotId + 1) + "?";
				}
				AreYouSurePanel.Visible = true;
				AreYouSurePanel.CheckEvents = true;
				AreYouSurePanel.SetVisible(true);
				ReplayLoaderGUI.CheckEvents = false;
			}
		}
	}
	
	public override void OnRelease() {
		Debug.Log("Button Release");
		// A release with less than a second of pressing pushes the file name, then the request
		// name, and loads InGame.
		if (buttonActive && pressedTime < 1f) {
			paramsMgr.Push(filename);
			paramsMgr.Push("Load Replay");
			loader.LoadScene("InGame", LoadingScreen);
		}
	}
	
}
