/*
 * Sets up the main menu. At Start it asks RateUs to check, and OnGUI draws its message when one is
 * due. On the first physics step it loads the saved volumes into the sound system and starts the
 * intro music.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

	private RateUs rateUs;
	private bool firstUpdate = true;

	
	void Start () {
		rateUs = FindObjectOfType(typeof(RateUs)) as RateUs;
		
		if(rateUs != null)
		rateUs.Check();
	}
	
	void FixedUpdate() {
		if(firstUpdate) {
			// Volumes are stored as floats in PlayerPrefs; when none is saved, 1 is used.
			SoundConfig.fxVolume = PlayerPrefs.GetFloat("fxVolume", 1f);
			SoundConfig.musicVolume = PlayerPrefs.GetFloat("musicVolume", 1f);
			
			SoundManager.FxVolume = SoundConfig.fxVolume;
			SoundManager.MusicVolume = SoundConfig.musicVolume;
			
			SoundManager.PlayMusic((int) SndIdMainMenu.MUS_INTRO);
			firstUpdate = false;
		}
	}
	
	void OnGUI() {
		if(rateUs != null && rateUs.HaveToShowMessage())
		rateUs.Draw();
	}
}
