/*
 * Pauses the replay, stops all sounds and the replay manager, then shows the save panel and gives
 * it input while the replay panel stops receiving events.
 */
using UnityEngine;

public class SaveReplayButton : GUI3DButton
{
	public GUI3DPanel SavePanel;
	public GUI3DPanel ReplayPanel;
	
	private ReplayManager replaySaver;
	private PlayPauseButton playPauseBtn;
	
	private void Awake()
	{
		// Initialize vars
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		// ReplayPanel must be assigned before Awake, since the play/pause button is found among
		// its children.
		playPauseBtn = ReplayPanel.GetComponentInChildren<PlayPauseButton>();
	}
	
	private void Start()
	{
	}
	
	public override void OnClick(Vector3 position)
	{
		base.OnClick(position);
		playPauseBtn.SetPlayState(false);
		SoundManager.StopAllSounds();
		replaySaver.Stop();
		SavePanel.Visible = true;
		SavePanel.SetVisible(true);
		SavePanel.CheckEvents = true;
		ReplayPanel.CheckEvents = false;
	}
}
