/*
 * Toggles replay playback on each click, starting or stopping the ReplayManager found at Start and
 * relabelling the button to match; the first click starts playback.
 */
using UnityEngine;

public class StartStopReplayButton : GUI3DButton {
	
	private bool play = false;
	
	public GUI3DText PlayPauseButtonText;
	
	private ReplayManager replaySaver;
	
	void Start () {
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
	}

	public override void OnClick(Vector3 position) {
		base.OnClick(position);
		play = !play;
		if (play) {
			PlayPauseButtonText.Text = "Stop Replay";
			replaySaver.Play();
		} else {
			PlayPauseButtonText.Text = "Start Replay";
			replaySaver.Stop();
		}
	}
	
}
