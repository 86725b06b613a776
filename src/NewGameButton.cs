/*
 * Loads the scene named in SceneName when clicked, with a loading screen unless LoadingScreen is
 * cleared.
 */
using UnityEngine;

public class NewGameButton : GUI3DInteractiveObject {
	public string SceneName;
	
	private SceneLoader loader;
	
	public bool LoadingScreen = true;
	
	void Start() {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
	}
	
	public override void OnClick (Vector3 relativePosition)
	{
		loader.LoadScene(SceneName, LoadingScreen);
	}
}
