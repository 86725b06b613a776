/*
 * Chooses between two menu panels and keeps the score and achievements buttons matched to the
 * online state. On the first physics step it checks network reachability once and hides the panel
 * that does not apply. After that, each FixedUpdate compares SolnoLio's online flag with the last
 * value seen and swaps the enabled and disabled button renderers when it changes. The buttons
 * exist as GUI3DObject or GUI3DText, and the object set is used only when all four of its
 * references are assigned.
 */
using UnityEngine;

public class GameCenterMenuSelection : MonoBehaviour {
	
	public GUI3DPanel MenuGameCenter;
	public GUI3DPanel MenuNoGameCenter;
	
	public GUI3DObject EnabledScore;
	public GUI3DObject EnabledAchievements;
	public GUI3DObject DisabledScore;
	public GUI3DObject DisabledAchievements;
	
	public GUI3DText EnabledScoreTxt;
	public GUI3DText EnabledAchievementsTxt;
	public GUI3DText DisabledScoreTxt;
	public GUI3DText DisabledAchievementsTxt;
	
	/// <summary>
	/// Starts false to match the disabled look set on the first step, so the first time SolnoLio
	/// reports online counts as a change.
	/// </summary>
	private bool lastOnlineState = false;
	
	private bool firstUpdate = true;
	
	void Start () {
		Debug.Log("Awake: GameCenterMenuSelection");
	}
	
	void FixedUpdate() {
		if(firstUpdate) {
			Debug.Log("FixedUpdate: GameCenterMenuSelection");
			firstUpdate = false;
			// Checked once on the first physics step. Reachable hides the offline menu and starts
			// the buttons disabled until SolnoLio reports online; unreachable hides the online menu.
			if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable) {
				// Easing and visibility flags are cleared along with SetVisible(false) so the
				// hidden panel is not left set to ease in, and CheckEvents false stops it from
				// handling input.
				MenuNoGameCenter.EaseInOnStart = false;
				MenuNoGameCenter.EaseIn = false;
				MenuNoGameCenter.Visible = false;
				MenuNoGameCenter.SetVisible(false);
				MenuNoGameCenter.CheckEvents = false;
				if (EnabledScore != null &&  EnabledAchievements != null &&  DisabledScore != null &&  DisabledAchievements != null) {
					EnabledScore.gameObject.renderer.enabled = false;
					EnabledAchievements.gameObject.renderer.enabled = false;
					DisabledScore.gameObject.renderer.enabled = true;
					DisabledAchievements.gameObject.renderer.enabled = true;
				} else {
					EnabledScoreTxt.gameObject.renderer.enabled = false;
					EnabledAchievementsTxt.gameObject.renderer.enabled = false;
					DisabledScoreTxt.gameObject.renderer.enabled = true;
					DisabledAchievementsTxt.gameObject.renderer.enabled = true;
				}
			} else {
				MenuGameCenter.EaseInOnStart = false;
				MenuGameCenter.EaseIn = false;
				MenuGameCenter.Visible = false;
				MenuGameCenter.SetVisible(false);
				MenuGameCenter.CheckEvents = false;
			}
		} else {
			// Reacts to any change in online state and shows the look of the new state.
			if (SolnoLio.IsOnline() != lastOnlineState) {
				lastOnlineState = SolnoLio.IsOnline();
				if (EnabledScore != null &&  EnabledAchievements != null &&  DisabledScore != null &&  DisabledAchievements != null) {
					EnabledScore.gameObject.renderer.enabled = lastOnlineState;
					EnabledAchievements.gameObject.renderer.enabled = lastOnlineState;
					DisabledScore.gameObject.renderer.enabled = !lastOnlineState;
					DisabledAchievements.gameObject.renderer.enabled = !lastOnlineState;
				} else {
					EnabledScoreTxt.gameObject.renderer.enabled = lastOnlineState;
					EnabledAchievementsTxt.gameObject.renderer.enabled = lastOnlineState;
					DisabledScoreTxt.gameObject.renderer.enabled = !lastOnlineState;
					DisabledAchievementsTxt.gameObject.renderer.enabled = !lastOnlineState;
				}
			}
		}
	}
}
