/*
 * Opens the share panel for the current replay. A click stops playback and sounds, points every
 * cancel button at the replay panel, and moves input from the replay panel to the share panel. If
 * the device reports no internet reachability at startup, the button takes the disabled material
 * and stops reacting to events.
 */
using UnityEngine;

public class ShareButton : GUI3DButton
{
	public GUI3DPanel SharePanel;
	public GUI3DPanel ReplayPanel;
	
	public GUI3DText ShareText;
	public Material DisabledMaterial;
	
	private ReplayManager replaySaver;
	private PlayPauseButton playPauseBtn;
	private CancelButton[] cancelButton;
	private CancelUploadButton[] cancelUploadBtn;
	
	private void Awake()
	{
		// Initialize vars
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		playPauseBtn = ReplayPanel.GetComponentInChildren<PlayPauseButton>();
		cancelButton = SharePanel.GetComponentsInChildren<CancelButton>();
		// Cancel-upload buttons are searched for across the whole scene, not only under
		// SharePanel.
		cancelUploadBtn = FindObjectsOfType(typeof(CancelUploadButton)) as CancelUploadButton[];
	}
	
	private void Start()
	{
		if(iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
		{
			ShareText.renderer.material = DisabledMaterial;
			ShareText.ImageMaterial = DisabledMaterial;
			CheckEvents = false;
		}
	}

	/**
	 * Stop the replay
	 * Make share panel visible and replay panel inactive
	 */
	public override void OnClick (Vector3 position)
	{
		base.OnClick (position);
		
		// allow rotations
		iPhoneKeyboard.autorotateToLandscapeRight = true;
		iPhoneKeyboard.autorotateToLandscapeLeft = true;
		
		// Each cancel button is told which panel to reactivate, so backing out of sharing returns
		// input to this replay panel.
		foreach(CancelButton btn in cancelButton)
		{
			btn.ReplayPanel = ReplayPanel;
		}
		foreach(CancelUploadButton btn in cancelUploadBtn)
		{
			btn.ReplayPanel = ReplayPanel;
		}
		
		playPauseBtn.SetPlayState(false);
		SoundManager.StopAllSounds();
		replaySaver.Stop();
		SharePanel.Visible = true;
		SharePanel.SetVisible(true);
		SharePanel.CheckEvents = true;
		ReplayPanel.CheckEvents = false;
	}
}
