/*
 * Persistent component that disables SolnoLio at Start and forwards Unity's per-frame Update to
 * SolnoLio.Update. When Initialize is called, it logs in with backendToUse and the components on
 * its own GameObject.
 */
using UnityEngine;


[RequireComponent (typeof (GameAchievements))]
[RequireComponent (typeof (SolnoLioStatusGUI))]
public class SolnoLioInitializer : MonoBehaviour {

	public SolnoLioBackend backendToUse;
	// Use this for initialization
	void Start () {
		Debug.Log("Start SolnoLioInitializer");
		DontDestroyOnLoad (this);
		SolnoLio.Enable = false;
	}
	
	// Update is called once per frame
	void Update () {

		SolnoLio.Update ();
	}
	
	public void Initialize () {

		
		// GameInfo and GameLeaderboards are not required components, so GetComponent returns null
		// for either one if it is absent.
		SolnoLio.Login (backendToUse, GetComponent <GameInfo> (), GetComponent <GameAchievements> (), GetComponent <GameLeaderboards> (), GetComponent <SolnoLioStatusGUI> ());
		Debug.Log("End init SolnoLioInitializer");
	}
}
