using UnityEngine;

/// <summary>
/// A box that a click checks or unchecks; it shows the first atlas cell unchecked and the second checked. Under a
/// GUI3DOption the click goes on to the option.
/// </summary>
public class GUI3DCheckbox : GUI3DInteractiveObject
{
	public bool Checked;
	public Vector2 TextureOffset2 = new Vector2();
	public Vector2 TextureAtlasSize2 = new Vector2(1, 1);

	protected override void Awake()
	{
		base.Awake();
		UpdateState();
	}

	public void UpdateState()
	{
		if (mesh != null)
			mesh.uv = Checked ? GetUV(TextureOffset2, TextureAtlasSize2) : GetUV(TextureOffset1, TextureAtlasSize1);
	}

	public override void OnClick(Vector3 position)
	{
		Checked = !Checked;
		UpdateState();
		for (Transform t = transform.parent; t != null; t = t.parent)
			if (t.GetComponent<GUI3DOption>() != null)
				t.GetComponent<GUI3DOption>().Select(this);
	}
}
