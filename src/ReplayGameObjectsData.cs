using UnityEngine;

/// <summary>
/// Transform and physics state of one object within a replay frame.
/// </summary>
public struct ReplayGameObjectsData
{
	public UnityEngine.Vector3 position;
	
	public UnityEngine.Vector3 localPosition;
	
	public UnityEngine.Quaternion rotation;
	
	public UnityEngine.Vector3 angularVelocity;
	
	public UnityEngine.Vector3 velocity;
}
