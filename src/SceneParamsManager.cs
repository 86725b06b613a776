/*
 * Holds a last-in-first-out list of objects that survives scene loads, so one scene can Push
 * values and the next can Pop them; while locked, pushes are dropped and only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneParamsManager : MonoBehaviour
{
	private List<object> stack;

	private bool locked = false;

	void Awake()
	{
		stack = new List<object>();
		DontDestroyOnLoad(this.gameObject);
	}

	public void Push(object param)
	{
		if (!locked)
		{
			stack.Add(param);
		}
		else
		{
			Debug.Log("Locked: " + param);
		}
	}

	public object Pop()
	{
		// Popping an empty stack throws ArgumentOutOfRangeException, so check IsEmpty first.
		object obj = stack[stack.Count - 1];
		stack.RemoveAt(stack.Count - 1);
		return obj;
	}

	public void Purge()
	{
		stack.Clear();
	}

	public bool IsEmpty 
	{
		get {
			return stack.Count == 0;
		}
	}

	public void Lock() {
		this.locked = true;
	}

	public void Unlock() {
		this.locked = false;
	}
}
