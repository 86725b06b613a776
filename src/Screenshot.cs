/*
 * Captures the screen to PNG files and later loads or shrinks them, keeping files in the iOS
 * Documents folder on iPhone and in Application.persistentDataPath elsewhere. The public Capture
 * and ReduceCapture methods build the full path from a bare file name, then hand off to the
 * private capture, rotate, reduce, load and save helpers. On iPhone, full-size captures are also
 * rotated. One persistent instance is reached through Instance.
 */
using UnityEngine;
using System.IO;

public class Screenshot : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Instance creates a new GameObject with this component when none exists yet,
	/// and AddComponent runs Awake, which assigns it.
	/// </summary>
	public static Screenshot instance = null;
	
	private OrientationChanger orientationChanger;
	
	#region MonoBehaviour 
	protected void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);

		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			this.orientationChanger = FindObjectOfType(typeof(OrientationChanger)) as OrientationChanger;
		}
	}
	#endregion
	
	public static Screenshot Instance {
		get {
			if(instance == null)
			{
				GameObject go = new GameObject();
				instance = go.AddComponent<Screenshot>();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Capture takes a bare file name and joins it to the platform folder with '/'.
	/// </summary>
	public void Capture(string filename)
	{
		string path;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = IPhonePaths.Documents() + "/" + filename;
		}
		else
		{
			path = Application.persistentDataPath + "/" + filename;
		}
				
		CaptureScreen(path);
	}
	
	public void Capture(string filename, int width, int height)
	{
		string path;
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = IPhonePaths.Documents() + "/" + filename;
		}
		else
		{
			path = Application.persistentDataPath + "/" + filename;
		}
				
		CaptureScreen(path, width, height);
	}
	
	#region private 
	/// <summary>
	/// ReadPixels copies the active render target into the texture's lower-left corner; on iPhone
	/// the texture is a square of the larger screen side, so either orientation fits before
	/// rotation.
	/// </summary>
	private void CaptureScreen(string filename)
	{
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			int max = Mathf.Max(width, height);
			tex = new Texture2D(max, max, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect (0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
			tex = RotateScreenshot(tex);	
		}
		else
		{
			tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect (0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
		}
		
		SaveImage(filename, tex);
	}

	/// <summary>
	/// Reads the screen at its own size, then scales the image to newWidth×newHeight without
	/// rotating it.
	/// </summary>
	private void CaptureScreen(string filename, int newWidth, int newHeight)
	{
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		tex = Reduce(tex, newWidth, newHeight);		
		SaveImage(filename, tex);
	}

	/// <summary>
	/// Source pixel (x, y) lands at column y, row destHeight-1-x: on a 640×960 screen read into a
	/// 960×960 square, source (0,0) goes to (0,959); x runs over destHeight and y over destWidth.
	/// </summary>
	private Texture2D RotateScreenshot(Texture2D source)
	{
		Texture2D dest = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		int destWidth = Screen.width;
		int destHeight = Screen.height;

		Debug.Log("Getting pixels");
		Color[] srcPixels = source.GetPixels();
		Color[] destPixels = new Color[destWidth * destHeight];
		Debug.Log("Copying pixels");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			int srcWidth = source.width;
			
			for (int x = 0; x < destHeight; x++)
			{
				for (int y = 0; y < destWidth; y++)
				{
					destPixels[y + (destHeight - 1 - x) * destWidth] = srcPixels[x + y * srcWidth];
				}
			}
		}
		
		dest.SetPixels(destPixels);
		dest.Apply();
		
		return dest;
	}

    /// <summary>
    /// Loads the source PNG by file name, shrinks it, destroys the full-size texture it loaded and
    /// saves the reduced one under newFilename; the caller receives the reduced texture.
    /// </summary>
    public Texture2D ReduceCapture(string srcFilename, int srcWidth, int srcHeight, string newFilename, int width, int height)
    {
		string path, nPath;
			
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = IPhonePaths.Documents() + "/" + srcFilename;
			nPath = IPhonePaths.Documents() + "/" + newFilename;
		}
		else
		{
			path = Application.persistentDataPath + "/" + srcFilename;
			nPath = Application.persistentDataPath + "/" + newFilename;
		}

        Debug.Log("Reduce: " + path);
		// LoadCapture takes the bare name and builds its own path, so path here is only logged.
		Texture2D source = LoadCapture(srcFilename, srcWidth, srcHeight);
        Texture2D reduce = this.Reduce(source, width, height);
		Texture2D.Destroy(source);

        Debug.Log("Saving: " + path);
        SaveImage(nPath, reduce);

        return reduce;
    }
	
	public Texture2D LoadCapture(string filename, int width, int height)
	{
		string path;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = IPhonePaths.Documents() + "/" + filename;
		}
		else
		{
			path = Application.persistentDataPath + "/" + filename;
		}
		
		Debug.Log("Loading: " + path);
        return LoadImage(path, width, height);
	}

	/// <summary>
	/// Texture2D.LoadImage decodes PNG or JPG bytes and resizes the texture to the decoded image,
	/// so width and height only set the starting size.
	/// </summary>
	private Texture2D LoadImage(string filename, int width, int height)
	{
		FileStream fileStream = File.OpenRead(filename);
		BinaryReader binaryReader = new BinaryReader(fileStream);
		byte[] bytes = binaryReader.ReadBytes((int)fileStream.Length);
		binaryReader.Close();

		Texture2D Img = new Texture2D(width, height, TextureFormat.RGB24, false);
		Img.LoadImage(bytes);
		
		return Img;
	}
	
	/// <summary>
	/// File.Create overwrites any existing file with the same name.
	/// </summary>
	private void SaveImage(string filename, Texture2D image)
	{
		Debug.Log("Encoding PNG");
		byte[] bytes = image.EncodeToPNG();
		
	    Debug.Log("Saving: " + filename);
		FileStream fileStream = File.Create(filename);
		BinaryWriter binaryWriter = new BinaryWriter(fileStream);
		binaryWriter.Write(bytes);
		binaryWriter.Close();		
	}
	
	/// <summary>
	/// Nearest-neighbor scaling: dest (x, y) takes source (round(x·fx), round(y·fy)), so shrinking
	/// 960×640 to 240×160 gives fx = fy = 4 and dest (10, 5) reads source (40, 20). Both platform
	/// branches do the same work.
	/// </summary>
	private Texture2D Reduce( Texture2D source , int width, int height)
	{
		Texture2D dest = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		Debug.Log("Getting pixels");
		Color[] srcPixels = source.GetPixels();
		Color[] destPixels = new Color[width * height];
		Debug.Log("Copying pixels");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
            Debug.Log(source.width + " - " + source.height);

			float fx = (float)source.width / (float)width;
			float fy = (float)source.height / (float)height;
			int srcWidth = source.width;
			
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					// Using nearest neighbor sampling  
            		destPixels[x + y * width] = srcPixels[Mathf.RoundToInt(x * fx) + Mathf.RoundToInt(y * fy) * srcWidth];
				}
			}
		}
		else
		{
			float fx = (float)source.width / (float)width;
			float fy = (float)source.height / (float)height;
			int srcWidth = source.width;
			
			for (int x = 0; x < width; x++)
			{
				for (int y = 0; y < height; y++)
				{
					// Using nearest neighbor sampling  
            		destPixels[x + y * width] = srcPixels[Mathf.RoundToInt(x * fx) + Mathf.RoundToInt(y * fy) * srcWidth];
				}
			}
		}
		
		dest.SetPixels(destPixels);
		dest.Apply();
		
		return dest;
	}
	#endregion
}
