/*
 * Moves the object back and forth along local x between -1.6 and 1.6 while spinning it about its
 * forward axis, but only while the avatar is not kinematic. Each enable puts it back at x 0 with
 * its starting local rotation.
 */
using UnityEngine;

public class Grinder : MonoBehaviour {
	public float RotationSpeed = 1;
    public float Speed = 5;
    private Quaternion origRotation;
    private AvatarMovement avatar;
    
    /// <summary>
    /// Direction of travel, 1 or -1; it flips at each bound.
    /// </summary>
    private float factor = 1;
    void Awake() {
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        origRotation = transform.localRotation;
    }

    void Start() {
        avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        Reset();
    }

    void OnEnable() {
        if (avatar == null) {
            avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
        }

        Reset();
    }

    private void Reset() {
        var _pos = transform.localPosition;
        _pos.x = 0;
        transform.localPosition = _pos;

        transform.localRotation = origRotation;
    }

    void Update() {
        if (avatar != null) {
            if (!avatar.kinematic) {
                Vector3 pos = transform.localPosition;
                pos.x += Time.deltaTime * factor * Speed;
                // Example: Speed 5 and a 0.1 s frame move 0.5 units, so from x 1.4 it would reach
                // 1.9, which is clamped to 1.6 and the direction reversed.
                if (pos.x > 1.6f) {
                    pos.x = 1.6f;
                    factor *= -1;
                }
                else if (pos.x < -1.6f) {
                    pos.x = -1.6f;
                    factor *= -1;
                }

                transform.localPosition = pos;
                // RotationSpeed is in degrees per second, since AngleAxis takes degrees.
                transform.localRotation *= Quaternion.AngleAxis(Time.deltaTime * RotationSpeed, Vector3.forward);
            }
        }
    }
}
