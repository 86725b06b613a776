/*
 * Minimal contract for a 3D GUI element: its position and size as vectors.
 */
using UnityEngine;

public interface IGUI3DObject
{
	UnityEngine.Vector3 Position();

	UnityEngine.Vector3 Size();
}
