/*
 * Moves the object back and forth along a straight line between StartPos and EndPos, in local
 * space, at MovementSpeed units per second. It advances only while an avatar exists and is not
 * kinematic. Each OnEnable places it back at the start, heading toward the end.
 */
using System;
using UnityEngine;

public class Saw : MonoBehaviour
{
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float MovementSpeed = 100;
	
	private bool forward = true;
	
	private Vector3 direction;
	private AvatarMovement avatar;
	private float lastDistance;
	
	private void Awake()
	{
		avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
	}
	
	private void Start()
	{
		avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
	}
	
	private void OnEnable()
	{
		if(avatar == null)
		{
			avatar =(AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
		}
		transform.localPosition = StartPos;
		direction = EndPos - StartPos;
		lastDistance = direction.sqrMagnitude;
		direction.Normalize();
		forward = true;
	}
	
	private void FixedUpdate()
	{
		if(avatar != null && !avatar.kinematic)
		{
			transform.localPosition += (direction * MovementSpeed * Time.fixedDeltaTime);
			
			// Check if we are close to some of the limits
			if(forward)
			{
				// The squared distance to the target shrinks each step until the saw passes it, so
				// any growth means it crossed; it is then snapped onto the endpoint and turned
				// around. For example, lastDistance 4 followed by 9 means the endpoint was passed.
				float distance = (EndPos - transform.localPosition).sqrMagnitude;
				if(distance > lastDistance)
				{
					forward = false;
					direction = StartPos - EndPos;
					transform.localPosition = EndPos;
					lastDistance = direction.sqrMagnitude;
					direction.Normalize();
				}
				else
				{
					lastDistance = distance;
				}
			}
			else
			{
				float distance = (StartPos - transform.localPosition).sqrMagnitude;
				if(distance > lastDistance)
				{
					forward = true;
					direction = EndPos - StartPos;
					transform.localPosition = StartPos;
					lastDistance = direction.sqrMagnitude;
					direction.Normalize();
				}
				else
				{
					lastDistance = distance;
				}
			}
		}
	}
}
