/*
 * Fills every GUI3DText in the scene from the localized strings for the current scene and
 * language, and can rebuild that strings file from the labels. The resource name is currentScene,
 * then "-", then CurrentLanguage. Instance creates a host GameObject on first use.
 */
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
		foreach (GUI3DText label in texts)
		{
			// Labels that use custom XML, have no id, or have an id missing from the table keep
			// their current text.
			if (!label.UseCustomXML && label.TextId != string.Empty && Strings.ContainsId(label.TextId))
			{
				label.Text = Strings.GetFromDictionary(label.TextId);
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
		string resourceName = currentScene + "-" + CurrentLanguage;
		if (!force)
		{
			Strings.LoadFromResources(resourceName);
		}
		else
		{
			Strings.Clear();
		}
		foreach (GUI3DText label in texts)
		{
			string textId = label.name;
			if (label.TextId != string.Empty)
			{
				textId = label.TextId;
			}
			if (!label.UseCustomXML)
			{
				// Labels without an id, or every label when forced, get a unique key based on
				// their name; for example, if "Title" and "Title1" exist, the key becomes
				// "Title2".
				if (label.TextId == string.Empty || force)
				{
					if (Strings.ContainsId(textId))
					{
						int suffix = 1;
						string id = textId + suffix;
						while (Strings.ContainsId(id))
						{
							suffix++;
							id = textId + suffix;
						}
						textId = id;
					}
					Strings.AddNewValue(textId, label.Text);
					label.TextId = textId;
				}
				else if (!Strings.ContainsId(textId))
				{
					Strings.AddNewValue(textId, label.Text);
					label.TextId = textId;
				}
			}
			else if (Strings.ContainsId(textId))
			{
				Strings.RemoveValue(textId);
			}
		}
		Strings.SaveToResources(resourceName + ".txt");
	}
}
