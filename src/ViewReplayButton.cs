/*
 * Opens the replay of the run that just ended from the newspaper page. It logs an analytics event
 * with the avatar through SolnoLioFlurry, then queues the fixed replay file name, the last level
 * and a View Replay request, and loads InGame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ViewReplayButton : GUI3DButton {
	
	public bool LoadingScreen = true;
	
	private SceneParamsManager paramsMgr;
	private SceneLoader loader;
	private NewspaperManager mgr;
	
	
	protected virtual void Start () {
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		paramsMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		mgr = FindObjectOfType(typeof(NewspaperManager)) as NewspaperManager;
	}
	
	public override void OnClick(Vector3 position) {
		Dictionary<String, String> dictionary = new Dictionary<String, String>();
		dictionary.Add("Replay",mgr.CurrentAvatar);
		SolnoLioFlurry.LogEvent("EventWithParams", dictionary);
		string filename = "currentreplay.replay";
		// The order is file name, level, then request; unlike LoadSlotButton, a level is included
		// here.
		paramsMgr.Push(filename);
		paramsMgr.Push(mgr.LastLevel);
		paramsMgr.Push("View Replay");
		loader.LoadScene("InGame", LoadingScreen);
	}
	
}
