using UnityEngine;

public class XMLParser : MonoBehaviour
{
	private static XMLParser instance;

	private GUI3DText[] texts;

	public string CurrentLanguage = "en";

	public string currentScene = string.Empty;

	public static XMLParser Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("XMLParser").AddComponent<XMLParser>();
			}
			return instance;
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
		string scene = currentScene + "-" + CurrentLanguage;
		texts = Object.FindObjectsOfType(typeof(GUI3DText)) as GUI3DText[];
		Strings.LoadFromResources(scene);
		if (!Strings.IsLoaded())
		{
			return;
		}
		GUI3DText[] array = texts;
		foreach (GUI3DText gUI3DText in array)
		{
			// Texts that use custom XML, have no id, or whose id is missing from the file keep
			// their current text.
			if (!gUI3DText.UseCustomXML && gUI3DText.TextId != string.Empty && Strings.ContainsId(gUI3DText.TextId))
			{
				gUI3DText.Text = Strings.GetFromDictionary(gUI3DText.TextId);
			}
		}
	}

	public void OpenStringsFile()
	{
		OpenStringsFile(false);
	}

	public void OpenStringsFile(bool force)
	{
		texts = Object.FindObjectsOfType(typeof(GUI3DText)) as GUI3DText[];
		// The resource is named scene-language, e.g. "Level1" with "en" gives "Level1-en".
		string text = currentScene + "-" + CurrentLanguage;
		// With force, the table starts empty and every text gets a new id. Without it, the
		// existing file is extended.
		if (!force)
		{
			Strings.LoadFromResources(text);
		}
		else
		{
			Strings.Clear();
		}
		GUI3DText[] array = texts;
		foreach (GUI3DText gUI3DText in array)
		{
			string text2 = gUI3DText.name;
			if (gUI3DText.TextId != string.Empty)
			{
				text2 = gUI3DText.TextId;
			}
			if (!gUI3DText.UseCustomXML)
			{
				if (gUI3DText.TextId == string.Empty || force)
				{
					// Clashing ids get a counter suffix: if "Title" is taken, try "Title1", then
					// "Title2".
					if (Strings.ContainsId(text2))
					{
						int num = 1;
						string id = text2 + num;
						while (Strings.ContainsId(id))
						{
							num++;
							id = text2 + num;
						}
						text2 = id;
					}
					Strings.AddNewValue(text2, gUI3DText.Text);
					gUI3DText.TextId = text2;
				}
				else if (!Strings.ContainsId(text2))
				{
					Strings.AddNewValue(text2, gUI3DText.Text);
					gUI3DText.TextId = text2;
				}
			}
			else if (Strings.ContainsId(text2))
			{
				Strings.RemoveValue(text2);
			}
		}
		Strings.SaveToResources(text + ".txt");
	}
}
