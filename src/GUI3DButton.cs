/*
 * Button that swaps its mesh UVs between two atlas regions: the second offset and size while the
 * pointer is over it, and the first when the pointer leaves. A drag moves the button by the drag
 * delta.
 */
using UnityEngine;

public class GUI3DButton : GUI3DInteractiveObject
{
	public Vector2 TextureOffset2 = new Vector2();
	public Vector2 TextureAtlasSize2 = new Vector2();

	public override void OnMouseOver()
	{
		if (mesh != null)
			mesh.uv = GetUV(TextureOffset2, TextureAtlasSize2);
	}

	public override void OnMouseOut()
	{	
		if (mesh != null)
			mesh.uv = GetUV(TextureOffset1, TextureAtlasSize1);
	}

	public override void OnClick(Vector3 position)
	{	
		Debug.Log("Click!!");
	}

	public override void OnPress(Vector3 position)
	{
	}

	public override void OnRelease() { }
	public override void OnDrag(Vector3 relativePosition) { transform.localPosition += relativePosition; }
}
