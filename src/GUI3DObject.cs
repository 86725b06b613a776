using UnityEngine;

/// <summary>
/// A textured quad of the 3D interface. Its frame is the screen's: the x and y of a GUI3D object are screen
/// pixels (the interface's camera is orthographic, one unit a pixel, the screen's bottom-left corner at the origin),
/// so Position() is the quad's centre and Size() its full extent (a unit quad scaled) in pixels, and the panels
/// compare them with Input.mousePosition as it is.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class GUI3DObject : MonoBehaviour, IGUI3DObject
{
	public Material ImageMaterial;
	/// <summary>
	/// The atlas cell shown: TextureAtlasSize1 cells across and up, TextureOffset1 counted in cells from the
	/// bottom-left one (a fraction slides the texture).
	/// </summary>
	public Vector2 TextureOffset1 = new Vector2();
	public Vector2 TextureAtlasSize1 = new Vector2(1, 1);
	public GUI3DAdjustScale AdjustScale;
	public GUI3DJustifyHorizontal JustifyHorizontal;
	public GUI3DJustifyVertical JustifyVertical;

	protected Mesh mesh;

	public Vector3 Position() { return transform.position; }

	public Vector3 Size() { return transform.lossyScale; }

	/// <summary>
	/// Builds the quad and puts ImageMaterial on it, then scales it against the screen by AdjustScale (Stretch fills
	/// the screen, ...ToFitAspect keep the aspect) and places it by the justify settings: the position as set then
	/// counts from that edge (or the centre) of the screen to the same edge (or centre) of the quad.
	/// </summary>
	protected virtual void Awake()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = Quad(1f);
		mesh.triangles = Triangles(1);
		UpdateUV();
		if (ImageMaterial != null)
			renderer.material = ImageMaterial;
		Vector3 size = Size();
		float fx = Screen.width / size.x, fy = Screen.height / size.y;
		float max = Mathf.Max(fx, fy), min = Mathf.Min(fx, fy), average = (fx + fy) / 2f;
		float[] kx = { 1f, fx, fx, 1f, max, min, average }, ky = { 1f, fy, 1f, fy, max, min, average };
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x * kx[(int)AdjustScale], s.y * ky[(int)AdjustScale], s.z);
		Vector3 p = transform.position;
		size = Size();
		float[] x = { p.x, p.x + size.x / 2f, Screen.width + p.x - size.x / 2f, Screen.width / 2f + p.x };
		float[] y = { p.y, Screen.height / 2f + p.y, Screen.height + p.y - size.y / 2f, p.y + size.y / 2f };
		transform.position = new Vector3(x[(int)JustifyHorizontal], y[(int)JustifyVertical], p.z);
	}

	/// <summary>
	/// The four UVs (bottom-left, bottom-right, top-left, top-right, as the quad's vertices) of the cell at offset in
	/// an atlas of atlasSize cells.
	/// </summary>
	public Vector2[] GetUV(Vector2 offset, Vector2 atlasSize)
	{
		float u = offset.x / atlasSize.x, v = offset.y / atlasSize.y, du = 1f / atlasSize.x, dv = 1f / atlasSize.y;
		return new Vector2[] { new Vector2(u, v), new Vector2(u + du, v), new Vector2(u, v + dv), new Vector2(u + du, v + dv) };
	}

	public void UpdateUV()
	{
		if (mesh != null)
			mesh.uv = GetUV(TextureOffset1, TextureAtlasSize1);
	}

	/// <summary>
	/// The unit quad's vertices, cut to the given share of its width from the left edge.
	/// </summary>
	protected static Vector3[] Quad(float width)
	{
		return new Vector3[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(width - 0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(width - 0.5f, 0.5f, 0f) };
	}

	protected static int[] Triangles(int quads)
	{
		int[] triangles = new int[quads * 6];
		for (int i = 0; i < triangles.Length; i++)
			triangles[i] = i / 6 * 4 + new int[] { 0, 2, 1, 2, 3, 1 }[i % 6];
		return triangles;
	}
}
