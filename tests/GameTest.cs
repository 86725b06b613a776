using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with a fresh engine stand-in whose data folders live in a temporary folder.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Root = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Debug.Quiet = true;
		Host.Reset(Root);
	}

	public virtual void Dispose()
	{
		Host.Reset(Root);
		try { Directory.Delete(Root, true); } catch (IOException) { }
	}

	protected static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
}
