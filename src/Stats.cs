using System;
using UnityEngine;

public class Stats : MonoBehaviour
{
	public int Fractures;
	public int Amputations;
	
	private static Stats instance = null;
	
	public static Stats Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		// Save time from start of application (just in case to remove app code)
		InitTime.SetTime(DateTime.Now.Millisecond/1000.0f);
		
		// The latest Stats to wake becomes the instance; disabling clears it, so callers must
		// handle null.
		instance = this;
	}
	
	private void Start()
	{
		GlobalDispatcher.Instance.AddListener("FractureEvent", OnFracture);
		GlobalDispatcher.Instance.AddListener("JointBreakEvent", OnAmputation);
	}
	
	private void OnDisable ()
	{
		instance = null;
	}
	
	/**
	 * Increase number of fractures
	 */
	private void OnFracture(LordEvent e)
	{
		Fractures++;
	}
	
	/**
	 * Increase number of amputations
	 */
	private void OnAmputation(LordEvent e)
	{
		Amputations++;
	}
}
