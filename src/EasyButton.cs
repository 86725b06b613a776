/*
 * Starts easy mode from a menu. On click it pushes the tutorial checkbox state, then the 'Easy'
 * mode string, onto the shared scene parameters and loads the SelectAvatar scene.
 */
using UnityEngine;

public class EasyButton : GUI3DInteractiveObject {
	public bool LoadingScreen;
	
	private SceneLoader loader;
	private SceneParamsManager paramMgr;
	private GUI3DCheckbox tutorialCheckbox;
	// Use this for initialization
	void Start () {
		paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		// Takes whichever GUI3DCheckbox FindObjectOfType returns, so this scene is set up with one
		// checkbox.
		tutorialCheckbox = FindObjectOfType(typeof(GUI3DCheckbox)) as GUI3DCheckbox;
	}

	public override void OnClick (Vector3 relativePosition)
	{
		if(tutorialCheckbox.Checked)
			paramMgr.Push(true);
		else
			paramMgr.Push(false);
		paramMgr.Push("Easy");
		
		loader.LoadScene("SelectAvatar", LoadingScreen);
	}
}
