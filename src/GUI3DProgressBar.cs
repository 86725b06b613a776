using UnityEngine;

/// <summary>
/// A bar of SegmentsCount segments of which Progress (0..100) percent are lit, rounded to whole segments: the quad
/// and its atlas cell are cut to the lit share from the left edge.
/// </summary>
public class GUI3DProgressBar : GUI3DObject
{
	public int SegmentsCount = 10;

	[SerializeField]
	private int progress;

	public int Progress
	{
		get { return progress; }
		set { progress = value; UpdateProgress(); }
	}

	protected override void Awake()
	{
		base.Awake();
		UpdateProgress();
	}

	private void UpdateProgress()
	{
		if (mesh == null)
			return;
		float lit = Mathf.RoundToInt(progress * SegmentsCount / 100f) / (float)SegmentsCount;
		Vector2[] uv = GetUV(TextureOffset1, TextureAtlasSize1);
		uv[1].x = uv[3].x = uv[0].x + (uv[1].x - uv[0].x) * lit;
		mesh.vertices = Quad(lit);
		mesh.uv = uv;
	}
}
