/*
 * Shows a hard-mode-unlocked notice once in a live Medium round, when the distance reaches
 * GlobalParameters.Instance.MetersToUnlockHardMode, and hides it after WaitTime seconds. It
 * disables itself at start if the stored Medium best already meets that distance. Later it also
 * stops on other levels or when a replay is playing.
 */
using UnityEngine;

public class HardModeGUI : MonoBehaviour {
    private AvatarMovement avatarMovement;
    private GameLogic gameLogic;
    private GUI3DPanel panel;
    private float timer = 0;

    public float WaitTime = 3;

    private bool ready;
    
    private ReplayManager replayManager;
    
    void Start() {
        replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
        int last = PlayerPrefs.GetInt("MediumScore", 0);
        if (last < GlobalParameters.Instance.MetersToUnlockHardMode) {
            gameLogic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
            avatarMovement = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
            panel = GetComponent<GUI3DPanel>();
            timer = 0;
        }
        else {
            enabled = false;
        }
    }

    void Update() {
        
        // If a replay is playing or no avatar was found, the panel eases out and the component
        // disables itself.
        if (!replayManager.Playing && avatarMovement != null) {
            if (gameLogic.level != "Medium") {
                enabled = false;
            }
            else {
                // ready limits the notice to one showing per round.
                if (!ready && avatarMovement.Meters >= GlobalParameters.Instance.MetersToUnlockHardMode) {
                    Debug.Log("Hard mode unlocked!");
                    panel.StartEaseIn();
                    timer = WaitTime;
                    ready = true;
                }
                
                // Counts the display time down; at 0 the panel eases out and the component
                // disables itself.
                if (timer > 0) {
                    timer -= Time.deltaTime;
                    if (timer <= 0) {
                        timer = 0;
                        panel.StartEaseOut();
                    
                        enabled = false;
                    }
                }
            }
        }
        else {
            panel.StartEaseOut();
            enabled = false;
        }
    }
}
