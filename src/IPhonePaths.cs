/*
 * Builds an iOS Documents folder path from Application.dataPath by dropping its last two segments
 * and appending Documents: /a/b/c becomes /a/Documents.
 */
using UnityEngine;

public class IPhonePaths 
{
	public static string Documents()
	{
		string path = Application.dataPath;
		int dirIndex = path.LastIndexOf('/');
		
		// Removendo Assets.
		path = path.Substring(0, dirIndex);
		
		// App local.
		dirIndex = path.LastIndexOf('/');
		
		// Removendo Data.
		path = path.Substring(0, dirIndex + 1);
		
		// Documents.
		path += "Documents";
		
		return path;
	}
}
