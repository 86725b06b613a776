/*
 * Starts a game from the avatar screen. It leaves a mode string, the selected avatar and 'Play' on
 * the scene parameter stack, in that order upward, and then loads SceneName.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayGameButton : GUI3DInteractiveObject {
	public string SceneName;
	public bool LoadingScreen = true;
	
	private SceneLoader loader;
	private AvatarOptions options;
	private SceneParamsManager paramsMgr;
	
	// Use this for initialization
	void Start () {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		options = FindObjectOfType(typeof(AvatarOptions)) as AvatarOptions;
		paramsMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		
		// Creates a parameter manager when the scene has none, so OnClick always has a stack to
		// push to.
		if(paramsMgr == null) {
			GameObject go = new GameObject();
			paramsMgr = go.AddComponent(typeof(SceneParamsManager)) as SceneParamsManager;
		}
	}
	
	public override void OnClick (Vector3 relativePosition)
	{
		// An empty stack means no earlier menu chose a mode. Defaults are pushed in the order
		// EasyButton uses: tutorial flag false, then 'Easy'.
		if(paramsMgr.IsEmpty) {
			paramsMgr.Push(false);
			paramsMgr.Push("Easy");
			paramsMgr.Push(options.CurrentSelection);
			paramsMgr.Push("Play");
		} else {
			// Otherwise the top entry is cast to the mode string left by the previous menu. It is
			// logged together with the avatar, then pushed back beneath the avatar and 'Play'.
			string param = (string)paramsMgr.Pop();
			
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("Juega", options.CurrentSelection);
			dictionary.Add("Juega_Modo", param);
			SolnoLioFlurry.LogEvent("EventWithParams", dictionary);
			
			paramsMgr.Push(param);
			paramsMgr.Push(options.CurrentSelection);
			
			paramsMgr.Push("Play");
		}
		loader.LoadScene(SceneName, LoadingScreen);
	}
	
}
