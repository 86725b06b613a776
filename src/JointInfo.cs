/*
 * Value bundle of a joint's settings: the connected body, two axes, twist and swing limits, and
 * break thresholds.
 */
using UnityEngine;

public struct JointInfo
{
	public Rigidbody ConnectedBody;

	public Vector3 Axis;

	public Vector3 SwingAxis;

	public SoftJointLimit LowTwistLimit;

	public SoftJointLimit HighTwistLimit;

	public SoftJointLimit Swing1Limit;

	public SoftJointLimit Swing2Limit;

	public float BreakForce;

	public float BreakTorque;
}
