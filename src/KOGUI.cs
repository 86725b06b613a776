/*
 * Eases the KO panel in whenever LevelFactory.EndGame differs from the value last seen. Once a
 * replay is playing, it eases the panel out and disables itself.
 */
using UnityEngine;

public class KOGUI : MonoBehaviour {
    private LevelFactory levelFactory;
    private GUI3DPanel panel;
    private bool endGame;
    
    private ReplayManager replayManager;
    
    void Start() {
        replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
        levelFactory = FindObjectOfType(typeof(LevelFactory)) as LevelFactory;
        panel = GetComponent<GUI3DPanel>();
    }

    void Update() {
        if (!replayManager.Playing) {
            // endGame starts false, so the first switch of the flag to true shows the panel.
            if (endGame != levelFactory.EndGame) {
                endGame = levelFactory.EndGame;
                panel.StartEaseIn();
            }
        }
        else {
            panel.StartEaseOut();
            enabled = false;
        }
    }
}
