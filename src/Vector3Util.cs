using UnityEngine;

public class Vector3Util
{
	public static Vector3 RotateX(Vector3 v, float angle)
	{
		// Angle in degrees, counter-clockwise looking down the X axis towards the origin.
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		return new Vector3(v.x, v.y * cos - v.z * sin, v.y * sin + v.z * cos);
	}

	public static Vector3 RotateZ(Vector3 v, float angle)
	{
		// Angle in degrees, counter-clockwise looking down the Z axis towards the origin.
		float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
		float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
		return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
	}
}
