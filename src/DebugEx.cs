/*
 * Draws debug outlines with Debug.DrawLine: each method computes four corner points and joins them
 * in a closed loop v1→v2→v3→v4→v1, and the cross variant also joins the two diagonals.
 */
using UnityEngine;

public class DebugEx 
{
	public static void DrawRect(Vector3 center, Vector3 normal, float width, float height, Color c)
	{
		// The corners come only from normal, rotated by plus and minus 90 degrees about X and Z
		// through Vector3Util.
		Vector3 v1 = Vector3Util.RotateX(normal, 90.0f);
		Vector3 v2 = Vector3Util.RotateZ(normal, 90.0f);
		Vector3 v3 = Vector3Util.RotateX(normal, -90.0f);
		Vector3 v4 = Vector3Util.RotateZ(normal, -90.0f);
		
		Debug.DrawLine(v1, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v1, c);
	}
	
	public static void DrawRectXZ(Vector3 center, float width, float height, Color c)
	{
		// Corners sit at center ± width/2 on X and ± height/2 on Z at center's Y; e.g. center
		// (0,0,0), width 4, height 2 gives (-2,0,-1), (-2,0,1), (2,0,1), (2,0,-1).
		Vector3 v1 = new Vector3(center.x - width / 2, center.y, center.z - height / 2);
		Vector3 v2 = new Vector3(center.x - width / 2, center.y, center.z + height / 2);
		Vector3 v3 = new Vector3(center.x + width / 2, center.y, center.z + height / 2);
		Vector3 v4 = new Vector3(center.x + width / 2, center.y, center.z - height / 2);
		
		Debug.DrawLine(v1, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v1, c);
	}
	
	public static void DrawRectCrossXZ(Vector3 center, float width, float height, Color c)
	{
		Vector3 v1 = new Vector3(center.x - width / 2, center.y, center.z - height / 2);
		Vector3 v2 = new Vector3(center.x - width / 2, center.y, center.z + height / 2);
		Vector3 v3 = new Vector3(center.x + width / 2, center.y, center.z + height / 2);
		Vector3 v4 = new Vector3(center.x + width / 2, center.y, center.z - height / 2);
		
		Debug.DrawLine(v1, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v1, c);
		// The diagonals v1–v3 and v2–v4 cross at center.
		Debug.DrawLine(v1, v3, c);
		Debug.DrawLine(v2, v4, c);
	}
}
