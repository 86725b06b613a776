/*
 * Routes named events to registered callbacks through one scene-wide instance. A Hashtable maps
 * each event name to an ArrayList of OnEvent delegates, and Dispatch calls every callback
 * registered under the event's Name. Removals asked for during a dispatch wait in the purge list
 * until the dispatch ends. The static Instance is set in Awake and cleared in OnDisable, so it is
 * null before the component wakes.
 */
using System;
using System.Collections;
using UnityEngine;

public class GlobalDispatcher : MonoBehaviour
{
	private class Purge
	{
		public string Key;
		public OnEvent Callback;
	}

	public delegate void OnEvent(LordEvent e);
	
	private Hashtable eventCallbacks = new Hashtable();
	private bool running = false;
	private ArrayList purge = new ArrayList();

	private static GlobalDispatcher instance = null;
	
	void Awake ()
	{
		instance = this;
		eventCallbacks.Clear();
	}
	
	public static GlobalDispatcher Instance
	{
		get
		{
			return instance;
		}
	}
	
	void OnDisable()
	{
		eventCallbacks.Clear();
		instance = null;
	}
	
	public void AddListener(string evt, OnEvent callback)
	{
		// Duplicates are not checked, so a callback added twice runs twice on each dispatch.
		if (!eventCallbacks.ContainsKey(evt))
			eventCallbacks[evt] = new ArrayList();
		
		((ArrayList)eventCallbacks[evt]).Add(callback);
	}
	
	public void RemoveListener(string evt, OnEvent callback)
	{
		// Dispatch walks a copy of the list. Removals made during a dispatch are queued and applied
		// after the loop.
		if (!running)
		{
			if (eventCallbacks.ContainsKey(evt) && ((ArrayList)eventCallbacks[evt]).Contains(callback))
				((ArrayList)eventCallbacks[evt]).Remove(callback);
		}
		else
		{
			Purge p = new Purge();
			p.Key = evt;
			p.Callback = callback;
			purge.Add(p);
		}
	}
	
	public void Dispatch(LordEvent evt)
	{
		running = true;

		if (eventCallbacks.Contains(evt.Name))
		{
			// ToArray takes a snapshot, so a listener added by a callback first runs on the next
			// dispatch.
			foreach(OnEvent e in ((ArrayList)eventCallbacks[evt.Name]).ToArray())
				e(evt);
		}
		
		if (purge.Count != 0)
		{
			foreach(Purge k in purge)
				if (eventCallbacks.ContainsKey(k.Key))
					((ArrayList)eventCallbacks[k.Key]).Remove(k.Callback);
			
			purge.Clear();
		}
		
		running = false;
	}
}
