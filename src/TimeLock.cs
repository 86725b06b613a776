/*
 * On each fixed update, this loads DemoExpired once the local month reaches Month (default 8), and
 * StartupScene otherwise.
 */
using System;
using UnityEngine;

public class TimeLock : UnityEngine.MonoBehaviour
{
	public int Month = 8;

	public TimeLock() : base()
	{
	}
	
	private void FixedUpdate()
	{
		if (System.DateTime.Now.Month >= this.Month)
		{
			UnityEngine.Application.LoadLevel("DemoExpired");
		}
		else
		{
			UnityEngine.Application.LoadLevel("StartupScene");
		}
	}
}
