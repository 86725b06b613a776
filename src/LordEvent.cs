/*
 * Carries an event's name, which GlobalDispatcher uses as its lookup key, and an optional target
 * object.
 */
using UnityEngine;

public class LordEvent
{
	public Object target;
	public string name;
	
	public LordEvent()
	{}
	
	public LordEvent(Object target, string name)
	{
		this.target = target;
		this.name = name;
	}
	
	public Object Target
	{
		get { return target; }
	}
	
	public string Name
	{
		get { return name; }
	}
}
