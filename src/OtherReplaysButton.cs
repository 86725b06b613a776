/*
 * On click, loads the scene named in SceneName, with or without a loading screen, through the
 * SceneLoader found at Start.
 */
using UnityEngine;

public class OtherReplaysButton : GUI3DButton {
	
	public string SceneName;
	public bool LoadingScreen = true;
	
	private SceneLoader loader;
	
	void Start () {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
	}
	
	public override void OnClick(Vector3 relativePosition) {
		loader.LoadScene(SceneName,LoadingScreen);
	}
	
}
