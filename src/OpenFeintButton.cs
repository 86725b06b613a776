/*
 * Opens the online social dashboard and shows whether the player is online. A click with network
 * access logs in first if the service is not enabled, and sets login so that Update opens the
 * dashboard once login finishes. If the service is already enabled, the click opens the dashboard
 * directly. Update also swaps between the enabled and disabled materials whenever the online state
 * changes.
 */
using UnityEngine;

public class OpenFeintButton : GUI3DButton {

	public Material EnabledMaterial;
	public Material DisabledMaterial;
	
	/// <summary>
	/// Online state seen on the previous Update; it starts as false.
	/// </summary>
	private bool lastState;
	private bool login;
	
	void Start () {
		if(SolnoLio.IsOnline())
			renderer.material = EnabledMaterial;
		else
			renderer.material = DisabledMaterial;
		
		if(GlobalParameters.Instance.OpenFeint)
			Initialize();
	}
	
	public override void OnClick (Vector3 relativePosition)
	{
		if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable) {
			// While a login is pending, further clicks do nothing.
			if(!SolnoLio.Enable) {
				Initialize();
				login = true;
			}
			else if(!login)
				SolnoLio.OpenDashboard(OnClose);
		}
	}
	
	private void Initialize() {
		GameInfo gi = FindObjectOfType(typeof(GameInfo)) as GameInfo;
		GameAchievements ga = FindObjectOfType(typeof(GameAchievements)) as GameAchievements;
		GameLeaderboards gl = FindObjectOfType(typeof(GameLeaderboards)) as GameLeaderboards;
		
		SolnoLioStatusGUI bsg = FindObjectOfType(typeof(SolnoLioStatusGUI)) as SolnoLioStatusGUI;
		Debug.Log(gi + " - " + ga + " - " + gl + " - " + bsg);
		
		
		SolnoLio.Enable = true;
		SolnoLio.Login(SolnoLioBackend.OPENFEINT, gi, ga, gl, bsg);
	}
	
	private void OnClose() {
		UpdateState();
	}
	
	private void Update() {
		if(login) {
			// Status NOT_LOADED or AUTH_END ends the wait. Clearing login makes the dashboard open
			// only once.
			if(SolnoLio.GetStatus() == SolnoLio.InitState.NOT_LOADED || SolnoLio.GetStatus() == SolnoLio.InitState.AUTH_END) {
				login = false;
				SolnoLio.OpenDashboard(OnClose);
			}
		}
		
		if(SolnoLio.IsOnline() != lastState) {
			UpdateState();
			lastState = SolnoLio.IsOnline();
		}	
	}
	
	private void UpdateState() {
		if(SolnoLio.IsOnline())
			renderer.material = EnabledMaterial;
		else
			renderer.material = DisabledMaterial;
	}
}
