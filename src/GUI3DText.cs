using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A text drawn from a bitmap font: setting Text lays it out in the mesh as one quad a glyph, from Font, a BMFont
/// XML descriptor, in font pixels with the first line's baseline at the origin, each line from the left. The
/// renderer's material is left as it is. Without a font the text is only held. TextId and UseCustomXML are for
/// XMLParser.
/// </summary>
public class GUI3DText : GUI3DObject
{
	public TextAsset Font;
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
		float x = 0f, y = 0f;
		int last = -1;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				x = 0f;
				y += font.Common.LineHeight;
				last = -1;
				continue;
			}
			BmFont.FontChar g = System.Array.Find(font.Chars, f => f.ID == c);
			if (g == null)
				continue;
			if (font.Kernings != null)
				foreach (BmFont.FontKerning k in font.Kernings)
					if (k.First == last && k.Second == c)
						x += k.Amount;
			float left = x + g.XOffset, top = font.Common.Base - g.YOffset - y;
			float u = g.X / (float)font.Common.ScaleW, v = 1f - g.Y / (float)font.Common.ScaleH;
			float du = g.Width / (float)font.Common.ScaleW, dv = g.Height / (float)font.Common.ScaleH;
			vertices.AddRange(new Vector3[] { new Vector3(left, top - g.Height, 0f), new Vector3(left + g.Width, top - g.Height, 0f), new Vector3(left, top, 0f), new Vector3(left + g.Width, top, 0f) });
			uv.AddRange(new Vector2[] { new Vector2(u, v - dv), new Vector2(u + du, v - dv), new Vector2(u, v), new Vector2(u + du, v) });
			x += g.XAdvance;
			last = c;
		}
		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = Triangles(vertices.Count / 4);
	}
}
