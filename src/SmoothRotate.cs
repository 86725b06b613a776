/*
 * Wobbles the object by tilting its start rotation Ammount degrees about an axis that turns in the
 * x-y plane at Speed degrees per second.
 */
using UnityEngine;

public class SmoothRotate : MonoBehaviour {
	
	public float Speed = 1f;
	public float Ammount = 1f;
	
	private Vector3 axis = Vector3.zero;
	private float angle;
	
	private Quaternion rotation;
	
	void Start() {
		rotation = transform.rotation;
	}
	
	void Update () {
		angle = angle + Speed * Time.deltaTime;
		if(angle > 360f)
			angle = 0f;
		
		// The axis is a unit vector in x-y, so the tilt size stays at Ammount while its direction
		// circles.
		axis.x = Mathf.Cos(angle*Mathf.Deg2Rad);
		axis.y = Mathf.Sin(angle*Mathf.Deg2Rad);
		
		transform.localRotation = rotation * Quaternion.AngleAxis(Ammount, axis);
	}
}
