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

	/// <summary>A GUI3D manager named name holding one panel, which is returned.</summary>
	protected static GUI3DPanel Panel(string name, out GUI3DManager manager)
	{
		manager = Make<GUI3DManager>(name);
		GUI3DPanel panel = Make<GUI3DPanel>(name + "Panel");
		panel.transform.parent = manager.transform;
		return panel;
	}

	/// <summary>A T of 100 x 40 pixels centred at (x, y) under parent: GUI3D objects' x and y are screen pixels.</summary>
	protected static T Item<T>(Component parent, float x, float y) where T : Component
	{
		T item = Make<T>(typeof(T).Name);
		item.transform.parent = parent.transform;
		item.transform.position = new Vector3(x, y, 0f);
		item.transform.localScale = new Vector3(100f, 40f, 1f);
		return item;
	}

	/// <summary>The pointer pressed on c's centre for a frame, then lifted for a frame.</summary>
	protected static void Tap(Component c)
	{
		Host.SetPointer(c.transform.position, true);
		Host.Frame();
		Host.SetPointer(c.transform.position, false);
		Host.Frame();
	}
}
