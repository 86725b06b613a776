/*
 * Grows the object's x and z scale from zero in each physics step, at a rate set when MaxScale is
 * assigned and reduced by Deaccel every step. Growth stops when the rate drops below zero, when
 * the x scale passes the maximum, or when any transformed mesh vertex finds no collider within one
 * unit along the mesh's first normal.
 */
using UnityEngine;

public class SplatBehaviour : MonoBehaviour
{
	public float RisingSpeed = 10;
	public float Deaccel = 0.5f;
	
	private Vector3 maxScale;
	public Vector3 MaxScale
	{
		get{ return maxScale; }
		set
		{
			maxScale = value;
			// For example, a MaxScale.x of 5 with RisingSpeed 10 gives a starting rate of 0.5 per
			// second.
			risingSpeed = MaxScale.x / RisingSpeed;
		}
	}
	
	private Vector3 scale = Vector3.zero;
	
	private Mesh mesh;
	private float scaleFactor;
	
	private float risingSpeed;
	
	private void Start()
	{
		scale.y = 1;
		
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		mesh = meshFilter.mesh;
	}
	
	private void OnEnable()
	{
	}
	
	private void FixedUpdate()
	{
		scaleFactor += risingSpeed * Time.fixedDeltaTime;
		scale.x = scaleFactor;
		scale.z = scaleFactor;
		transform.localScale = scale;
		
		// Deaccel the rising speed
		risingSpeed -= Deaccel * Time.fixedDeltaTime;
		
		// Stop rising if it has reached the max scale
		if(risingSpeed < 0 || scale.x > maxScale.x)
		{
			risingSpeed = 0;
		}
		else
		{
			// Check vertexes for sanity check
			foreach (Vector3 vertex in mesh.vertices)
			{
				Vector3 normal = transform.rotation * mesh.normals[0];
				Vector3 vertex2 = transform.TransformPoint(vertex);
				if(!Physics.Raycast(vertex2, normal.normalized, 1))
				{
					risingSpeed = 0;
					break;
				}
			}
		}
	}
}
