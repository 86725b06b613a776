using UnityEngine;

public class ResetGameButton : GUI3DInteractiveObject
{
	private SceneLoader loader;
	private SceneParamsManager paramMgr;
	private GameLogic logic;
	private AvatarMovement avatar;
	
	public bool LoadingScreen = true;
	
	private void Start()
	{
		paramMgr = FindObjectOfType(typeof(SceneParamsManager)) as SceneParamsManager;
		loader = FindObjectOfType(typeof(SceneLoader)) as SceneLoader;
		logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
		avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
	}
	
	public override void OnClick(Vector3 relativePosition)
	{
		// Make sure that our time scale is up were we left it
		Time.timeScale = 1;
		
		// If the game ended save the latest score
		if(avatar.EndGame)
		{
			// Saved before the params are purged and the scene reloads, since the run's score
			// would otherwise be lost.
			logic.SaveCurrentScore();
		}
		
		// Erase current params
		paramMgr.Purge();
		
		// Set new params
		paramMgr.Push(logic.level);
		paramMgr.Push(logic.currentAvatar);
		paramMgr.Push("Play");
		
		// Load main game scene
		loader.LoadScene("InGame", LoadingScreen);
	}
}
