/*
 * Logs the summed impact force of each collision and the force of any joint that breaks.
 */
using UnityEngine;

public class JointLog : MonoBehaviour {
    void OnCollisionEnter(Collision collisionInfo) {
        Debug.Log(string.Format("force: {0}", collisionInfo.impactForceSum));
    }

    void OnJointBreak(float breakForce) {
        Debug.Log(string.Format("breakForce: {0}", breakForce));
    }
}
