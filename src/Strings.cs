using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The strings table of a scene, id to text, kept in a text resource as
/// &lt;strings&gt;&lt;string id="..."&gt;text&lt;/string&gt;...&lt;/strings&gt;.
/// </summary>
public static class Strings
{
	private static Dictionary<string, string> table = new Dictionary<string, string>();
	private static bool loaded;

	/// <summary>
	/// Replaces the table with the resource's; a missing resource leaves it empty and not loaded.
	/// </summary>
	public static void LoadFromResources(string name)
	{
		TextAsset asset = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		table.Clear();
		loaded = asset != null;
		if (loaded)
			foreach (XElement e in XElement.Parse(asset.text).Elements("string"))
				table[(string)e.Attribute("id")] = e.Value;
	}

	public static bool IsLoaded() { return loaded; }

	public static bool ContainsId(string id) { return table.ContainsKey(id); }

	public static string GetFromDictionary(string id) { return table[id]; }

	public static void Clear() { table.Clear(); }

	public static void AddNewValue(string id, string value) { table[id] = value; }

	public static void RemoveValue(string id) { table.Remove(id); }

	/// <summary>
	/// Writes the table to dataPath/Resources/fileName, where LoadFromResources finds it by the name without extension.
	/// </summary>
	public static void SaveToResources(string fileName)
	{
		string folder = Path.Combine(Application.dataPath, "Resources");
		Directory.CreateDirectory(folder);
		new XElement("strings", table.Select(p => new XElement("string", new XAttribute("id", p.Key), p.Value))).Save(Path.Combine(folder, fileName));
	}
}
