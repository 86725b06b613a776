/*
 * Draws a Play button that stops the found ReplayManager and then plays it, restarting playback.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {
	ReplayManager replaySaver;
	void Start () {
		replaySaver = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
	}
	void OnGUI () {
		if (GUI.Button(new Rect(100,550,100,60),"Play"))
		{
         replaySaver.Stop();
         replaySaver.Play();
        }
    }
}
