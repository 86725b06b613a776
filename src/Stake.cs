/*
 * While HasJoint is false, makes the collider a trigger whenever the avatar's root is falling at
 * 50 units per second or faster, and solid otherwise. OnStake disables the component, which leaves
 * the collider in its current state.
 */
using UnityEngine;

public class Stake : MonoBehaviour
{
	public bool HasJoint;
	
	private AvatarMovement avatar;
	private Rigidbody root;
	private Collider thisCollider;
	
	private void Start()
	{
		avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
		root = avatar.Root;
		thisCollider = collider;
	}
	
	private void OnEnable()
	{
		HasJoint = false;
	}
	
	private void OnDisable()
	{
		HasJoint = false;
	}
	
	private void FixedUpdate()
	{
		if(!HasJoint && avatar != null && root != null)
		{
			// Check if we are falling down very fast to set the trigger state
			if(root.velocity.y <= -50)
			{
				thisCollider.isTrigger = true;
			}
			else
			{
				thisCollider.isTrigger = false;
			}
		}
	}
	
	public void OnStake()
	{
		enabled = false;
	}
}
