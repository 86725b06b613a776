/*
 * Moves the object around a circle of radius Distance, centred on its position at Start, advancing
 * Speed degrees per second.
 */
using UnityEngine;

public class SmoothRandomMovement : MonoBehaviour {
	
	public float Speed = 1f;
	public float Distance = 1f;
	
	private Vector3 offset = Vector3.zero;
	private float angle;
	
	private Vector3 position;
	
	void Start() {
		position = transform.position;
	}
	
	void Update () {
		angle = angle + Speed * Time.deltaTime;
		if(angle > 360f)
			angle = 0f;
		
		// The angle is kept in degrees and converted for Cos and Sin. Only x and y move; z keeps
		// its start value.
		offset.x = Distance * Mathf.Cos(angle*Mathf.Deg2Rad);
		offset.y = Distance * Mathf.Sin(angle*Mathf.Deg2Rad);
		
		transform.position = position + offset;
	}
}
