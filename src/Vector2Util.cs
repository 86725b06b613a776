/*
 * Static 2D vector helpers for normalizing and for the angle between vectors.
 */
using UnityEngine;

public class Vector2Util
{
	public static Vector2 Normalize(Vector2 v)
	{
		float length = Mathf.Sqrt(v.x * v.x + v.y * v.y);
		return new Vector2(v.x / length, v.y / length);
	}

	public static float GetAngleBetweenVectors(Vector2 v1, Vector2 v2)
	{
		// Inputs should be unit length so the dot product stays within Acos's range; the result is
		// in degrees.
		return Mathf.Acos(Vector2.Dot(v1, v2)) * 57.29578f;
	}
}
