using UnityEngine;

public class Helix : MonoBehaviour {

    public float Speed = 100;
    public Vector3 Axis = Vector3.forward;
    
    private Quaternion original;
    private AvatarMovement avatar;

    /// <summary>
    /// The starting rotation is captured before any spin. OnDisable restores it, so a reused object
    /// starts aligned.
    /// </summary>
    void Awake() {
        original = transform.rotation;
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
    }

    void OnDisable() {
        transform.rotation = original;
    }

    /// <summary>
    /// Speed is in degrees per second, because AngleAxis takes degrees.
    /// </summary>
    void FixedUpdate() {
        // The avatar may spawn after this object wakes, so it is looked up until it is found.
        if (avatar == null) {
            avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
            if (avatar == null) {
                return;
            }
        }
        if (!avatar.kinematic) {
            transform.rotation *= Quaternion.AngleAxis(Speed * Time.fixedDeltaTime, Axis);
        }
    }
}
