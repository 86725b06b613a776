/*
 * Spins the object about its y axis, starting from the Rotation angle and turning RotationSpeed
 * degrees per second.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	public float Rotation;
	public float RotationSpeed = 10;
	
	private Vector3 rotation;
	
	private void Start()
	{
		rotation = new Vector3(0,Rotation, 0);
		transform.Rotate(rotation);
	}
	
	private void FixedUpdate()
	{
		rotation.y = RotationSpeed * Time.deltaTime;
		transform.Rotate(rotation);
	}
}
