/*
 * Shows a promotional popup at most once per calendar-day gap, until PlayerPrefs flags say it was
 * downloaded or should not be shown again. Start decides whether to show it, records the time and
 * counts the showings. FixedUpdate waits until no RateUs message is showing. It then blocks the
 * main GUI, shows the panel, and hides the 'don't show again' button during early showings. The
 * component disables itself when done or when no popup is due.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {
	
	public GUI3DPanel PopupPanel;
	public GUI3DManager MainGUIManager;
	public GUI3DButton DontShowAgain;
	public GUI3DButton NotNowThanks;
	
	public bool ForceFirstTime;
	public bool IsDebugging;
	
	public int SessionsUntilDontShowAgain = 1;
	
	private bool showPopup;
	private int sessions;
	
	private RateUs rateUs;
	
	private bool showingRateUs;
	
	void Start () {
		rateUs = FindObjectOfType(typeof(RateUs)) as RateUs;
		
		bool downloaded = (PlayerPrefs.GetInt("DownloadedRF", 0)==0 ? false : true);
		bool dontShow = (PlayerPrefs.GetInt("DontShowPopupRF", 0)==0 ? false : true);
		// Parsed as (!downloaded && !dontShow) || IsDebugging, so debugging bypasses both flags
		// and the daily limit.
		if(!downloaded && !dontShow || IsDebugging) {
			Debug.Log("Didn't download game");
			// With no stored date, DateTime.MinValue is used, so the first run always qualifies.
			string storedDate = PlayerPrefs.GetString("LastPopupRF", System.DateTime.MinValue.ToString());
			
			System.DateTime date = System.Convert.ToDateTime(storedDate);
			
			System.TimeSpan diff = System.DateTime.Now -  date;
			
			// Days counts whole days: a 23-hour gap gives 0 and blocks the popup, while a 25-hour
			// gap gives 1.
			if(diff.Days >= 1 || IsDebugging) {
				Debug.Log("Showing popup!");
				showPopup = true;
				PlayerPrefs.SetString("LastPopupRF", System.DateTime.Now.ToString());
				// sessions holds the count from before this showing, so it is 0 on the first
				// showing.
				sessions = PlayerPrefs.GetInt("PopupFirstTimeRF", 0);
				PlayerPrefs.SetInt("PopupFirstTimeRF", sessions+1);
			}
			else {
				Debug.Log("Already showed popup today!");
				this.enabled = false;
			}
		}
		else {
			Debug.Log("Game already downloaded!");
			this.enabled = false;
		}
	}

	void FixedUpdate() {
		if(showPopup && (rateUs == null || !rateUs.IsShowing)) {
			if(PopupPanel != null) {
				if(MainGUIManager != null)
					MainGUIManager.CheckEvents = false;
				
				PopupPanel.SetVisible(true);
				PopupPanel.CheckEvents = true;
			}
			// With the default SessionsUntilDontShowAgain of 1, only the first showing (sessions
			// 0) hides the button. ForceFirstTime hides it every time.
			if((sessions<SessionsUntilDontShowAgain || ForceFirstTime) && DontShowAgain != null) {
				Renderer[] renderers = DontShowAgain.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers) r.enabled = false;
				DontShowAgain.CheckEvents = false;
			}
			this.enabled = false;
		}
	}
}
