/*
 * World and local position, rotation and both velocities of one object.
 */
using UnityEngine;

public struct ReplayGameObjectsData
{
	public Vector3 position;
	
	public Vector3 localPosition;
	
	public Quaternion rotation;
	
	public Vector3 angularVelocity;
	
	public Vector3 velocity;
}
