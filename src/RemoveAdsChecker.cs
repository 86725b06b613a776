/*
 * On Awake, eases this object's panel in if an ad banner exists and is enabled, and destroys the
 * panel if the banner is disabled. With no banner in the scene, nothing changes.
 */
using UnityEngine;

public class RemoveAdsChecker : MonoBehaviour {
	
	private GUI3DPanel panel;
	private AdMobBanner banner;
	private RemoveAdsButton button;
	
	private bool lastState = true;
	
	void Awake() {
		banner = FindObjectOfType(typeof(AdMobBanner)) as AdMobBanner;
		panel = this.GetComponent<GUI3DPanel>();
		button = this.GetComponentInChildren<RemoveAdsButton>();
		if(banner != null) {
			if(banner.enabled)
				panel.StartEaseIn();	
			else
				Destroy(this.panel.gameObject);
		}
	}
}
