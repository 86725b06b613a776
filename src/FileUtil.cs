using UnityEngine;

public class FileUtil {
	
	/// <summary>
	/// Looks for '/' first, so a path with both kinds of separator splits at the last '/'. Returns
	/// an empty string when there is no separator, and the result has no trailing separator.
	/// </summary>
	public static string GetFilePath (string strFilename)
	{
		//Procurar o último "/"
		int Lastpath = strFilename.LastIndexOf ("/");
		
		//Se não for encontrado
		if (Lastpath == -1) {
			//Procurar com "\"
			Lastpath = strFilename.LastIndexOf ("\\");
		}
		
		//Se não for encontrado
		if (Lastpath == -1) {
			return string.Empty;
		}
		
		//Pegar os caracteres anteriores ao nome do arquivo
		return strFilename.Substring (0, Lastpath);
	}
	
	/// <summary>
	/// Returns the text after the last separator, or the whole input when there is none. "a/b.png"
	/// gives "b.png".
	/// </summary>
	public static string GetFileName (string strFilename)
	{
		//Procurar o último "/"
		int Lastpath = strFilename.LastIndexOf ("/");
		
		//Se não for encontrado
		if (Lastpath == -1) {
			//Procurar com "\"
			Lastpath = strFilename.LastIndexOf ("\\");
		}
		
		//Se não for encontrado
		if (Lastpath == -1) {
			//Chave passada é o nome do arquivo
			return strFilename;
		}
		
		//Pegar os caracteres posteriores ao último "/"
		return strFilename.Substring (Lastpath + 1, strFilename.Length - Lastpath - 1);
	}
	
	
	/// <summary>
	/// Cuts from the last '.' onward, so "a/b.png" gives "a/b". Input without a dot comes back
	/// unchanged.
	/// </summary>
	public static string ExtraceFileExt (string strFilename)
	{
		int PosFilename = strFilename.LastIndexOf (".");
		
		if (PosFilename != -1) {
			return strFilename.Substring (0, PosFilename);
		}
		
		return strFilename;
	}
	
	
	/// <summary>
	/// strExt needs its own dot: ("b.png", ".jpg") gives "b.jpg". A name without a dot is returned
	/// without the new extension.
	/// </summary>
	public static string ChangeFileExt (string strFilename, string strExt)
	{
		int PosFilename = strFilename.LastIndexOf ('.');
		
		if (PosFilename != -1) {
			return (strFilename.Substring (0, PosFilename) + strExt);
		}
		
		return strFilename;
	}
	
	/// <summary>
	/// The result keeps the dot (".png"). With no dot the whole input is returned, not an empty
	/// string.
	/// </summary>
	public static string GetFileExt (string strFilename)
	{
		int PosFilename = strFilename.LastIndexOf ('.');
		
		if (PosFilename != -1) {
			return strFilename.Substring (PosFilename, strFilename.Length - PosFilename);
		}
		
		return strFilename;
	}

}
