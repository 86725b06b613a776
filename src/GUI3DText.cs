using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A text drawn from a bitmap font: setting Text lays it out in the mesh as one quad a glyph, from Font, a BMFont
/// XML descriptor, in font pixels with the first line's baseline at the origin, lines justified by Justify
/// (Expand spreads each line to the widest). The renderer's material is left as it is. Without a font the text is
/// only held. TextId and UseCustomXML are for XMLParser.
/// </summary>
public class GUI3DText : GUI3DObject
{
	public TextAsset Font;
	public GUI3DTextJustify Justify;
	public string TextId = string.Empty;
	public bool UseCustomXML;

	[SerializeField]
	private string text = string.Empty;
	private BmFont.FontFile font;

	public string Text
	{
		get { return text; }
		set { text = value; UpdateText(); }
	}

	protected override void Awake()
	{
		base.Awake();
		UpdateText();
	}

	private void UpdateText()
	{
		if (mesh == null || Font == null)
			return;
		if (font == null)
			font = (BmFont.FontFile)new XmlSerializer(typeof(BmFont.FontFile)).Deserialize(new StringReader(Font.text));
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		string[] lines = text.Split('\n');
		float[] widths = new float[lines.Length];
		float widest = 0f;
		for (int i = 0; i < lines.Length; i++)
			widest = Mathf.Max(widest, widths[i] = Line(lines[i], 0f, 0f, 0f, null, null));
		for (int i = 0; i < lines.Length; i++)
		{
			float width = widths[i];
			float x = Justify == GUI3DTextJustify.JustifyRight ? -width : Justify == GUI3DTextJustify.JustifyCenter ? -width / 2f : 0f;
			float gap = Justify == GUI3DTextJustify.JustifyExpand && lines[i].Length > 1 ? (widest - width) / (lines[i].Length - 1) : 0f;
			Line(lines[i], x, gap, i * font.Common.LineHeight, vertices, uv);
		}
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = Triangles(vertices.Count / 4);
	}

	/// <summary>
	/// Lays a line out from x, down by y; with no lists it only measures. Returns where the pen ends.
	/// </summary>
	private float Line(string line, float x, float gap, float y, List<Vector3> vertices, List<Vector2> uv)
	{
		int last = -1;
		foreach (char c in line)
		{
			BmFont.FontChar g = System.Array.Find(font.Chars, f => f.ID == c);
			if (g == null)
				continue;
			if (font.Kernings != null)
				foreach (BmFont.FontKerning k in font.Kernings)
					if (k.First == last && k.Second == c)
						x += k.Amount;
			if (vertices != null)
			{
				float left = x + g.XOffset, top = font.Common.Base - g.YOffset - y;
				float u = g.X / (float)font.Common.ScaleW, v = 1f - g.Y / (float)font.Common.ScaleH;
				float du = g.Width / (float)font.Common.ScaleW, dv = g.Height / (float)font.Common.ScaleH;
				vertices.AddRange(new Vector3[] { new Vector3(left, top - g.Height, 0f), new Vector3(left + g.Width, top - g.Height, 0f), new Vector3(left, top, 0f), new Vector3(left + g.Width, top, 0f) });
				uv.AddRange(new Vector2[] { new Vector2(u, v - dv), new Vector2(u + du, v - dv), new Vector2(u, v), new Vector2(u + du, v) });
			}
			x += g.XAdvance + gap;
			last = c;
		}
		return x;
	}
}
