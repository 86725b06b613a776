using UnityEngine;

/// <summary>
/// Joint settings bundled in one value type. Copies don't share later changes.
/// </summary>
public struct JointInfo
{
	public UnityEngine.Rigidbody ConnectedBody;

	public UnityEngine.Vector3 Axis;

	public UnityEngine.Vector3 SwingAxis;

	/// <summary>
	/// These are the twist and swing limits used by a character-style joint.
	/// </summary>
	public UnityEngine.SoftJointLimit LowTwistLimit;

	public UnityEngine.SoftJointLimit HighTwistLimit;

	public UnityEngine.SoftJointLimit Swing1Limit;

	public UnityEngine.SoftJointLimit Swing2Limit;

	public float BreakForce;

	public float BreakTorque;
}
