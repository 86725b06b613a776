// The start: the engine's part for the first scene and no more. It loads the first scene (an object with
// Startup), runs frames, and prints each level the game asks for and what the scripts log.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Host.Reset(Path.Combine(AppContext.BaseDirectory, "player"));
		Host.Level("StartupScene", () => new GameObject("Startup").AddComponent<Startup>());
		Host.Load("StartupScene");
		for (int frame = 0; frame < 300 && Application.loadedLevelName == "StartupScene"; frame++) Host.Frame();
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		return Application.loadedLevelName == "StartupScene" ? 1 : 0;
	}
}
