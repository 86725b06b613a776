/*
 * Restarts play from the newspaper page. On click it queues the last level, the avatar and a Play
 * request, reading them from the NewspaperManager found at Start, then loads the InGame scene.
 */
using UnityEngine;

public class PlayAgainButton : GUI3DButton {
	
	public bool LoadingScreen = true;
	
	private SceneParamsManager paramsMgr;
	private SceneLoader loader;
	private NewspaperManager manager;
	
	protected virtual void Start () {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		paramsMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		manager = FindObjectOfType(typeof(NewspaperManager)) as NewspaperManager;
	}
	
	public override void OnClick(Vector3 position) {
		paramsMgr.Push(manager.LastLevel);
		paramsMgr.Push(manager.CurrentAvatar);
		paramsMgr.Push("Play");
		loader.LoadScene("InGame", LoadingScreen);
	}
	
}
