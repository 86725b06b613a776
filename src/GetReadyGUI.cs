/*
 * Eases the get-ready panel out once the avatar's GetReadyTimer reaches 0, looking up the avatar
 * each physics step until it exists, then disables itself.
 */
using UnityEngine;

public class GetReadyGUI : MonoBehaviour {
    private AvatarMovement avatar;
    private GUI3DPanel panel;
    
    void Start() {
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        panel = GetComponent<GUI3DPanel>();
    }

    void FixedUpdate() {
        if (avatar == null) {
            avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
            if (avatar == null)
                return;
        }

        if (avatar.GetReadyTimer <= 0) {
            panel.StartEaseOut();
            enabled = false;
        }
    }
}
