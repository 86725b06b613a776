/*
 * Shows a health-restored panel whenever the head's Energy rises between frames, keeping it up for
 * WaitTime seconds after the latest rise. It finds the head by name, retrying each frame until it
 * exists. Once a replay is playing, it hides the panel and disables itself.
 */
using UnityEngine;

public class HealthRestoredGUI : MonoBehaviour {
    public MemberBehaviour Head;
    private float lastEnergy;
    private GUI3DPanel panel;
    private float timer = 0;
    public float WaitTime = 3;

    private ReplayManager replayManager;

    void Start() {
        replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
        var go = GameObject.Find("head");
        if (go != null) {
            Head = go.GetComponent<MemberBehaviour>();
            lastEnergy = Head.Energy;
        }
        panel = GetComponent<GUI3DPanel>();
        timer = 0;
    }

    void Update() {
        if (Head == null) {
            var go = GameObject.Find("head");
            if (go != null) {
                Head = go.GetComponent<MemberBehaviour>();
                lastEnergy = Head.Energy;
            }
        }
        else {
            
            if (!replayManager.Playing) {
                // A rise during the countdown restarts it at WaitTime, so back-to-back rises
                // extend the display.
                if (lastEnergy < Head.Energy) {
                    panel.StartEaseIn();
                    timer = WaitTime;
                }

                // Updated every frame, so drops pass silently and only an increase over the
                // previous frame triggers the panel.
                lastEnergy = Head.Energy;

                if (timer > 0) {
                    timer -= Time.deltaTime;
                    if (timer <= 0) {
                        timer = 0;
                        panel.StartEaseOut();
                    }
                }
            }
            else {
                panel.StartEaseOut();
                enabled = false;
            }
        }
    }
}
