/*
 * Shows the panel for WaitTime seconds each time the level factory's current level changes, then
 * eases it out. Once a replay is playing, it eases the panel out and disables itself.
 */
using UnityEngine;

public class SpeedUpGUI : MonoBehaviour
{
	public float WaitTime = 3;
	
	private float lastLevel;
	
	private LevelFactory levelFactory;
	
	private GUI3DPanel panel;
	private float timer;
	
	private ReplayManager replayManager;
	
	private bool firstUpdate = true;
	
	/**
	 * Initialize our variables
	 */
	private void Start()
	{
		replayManager = FindObjectOfType(typeof(ReplayManager)) as ReplayManager;
		levelFactory = FindObjectOfType(typeof(LevelFactory)) as LevelFactory;
		panel = GetComponent<GUI3DPanel>();
		timer = 0;
	}
	
	/**
	 * check when the level has changed to show us
	 * the speed message
	 */
	private void Update()
	{
		if(replayManager.Playing)
		{
			panel.StartEaseOut();
			enabled = false;
		}
		else
		{
			if(!levelFactory.EndGame)
			{
				// The first level seen is only recorded, so the starting level never triggers the
				// message.
				if(firstUpdate)
				{
					firstUpdate = false;
					lastLevel = levelFactory.CurrentLevel;
				}
				
				if(lastLevel != levelFactory.CurrentLevel)
				{
					lastLevel = levelFactory.CurrentLevel;
					panel.StartEaseIn();
					timer = WaitTime;
				}
				
				if(timer > 0)
				{
					timer -= Time.deltaTime;
					if(timer <= 0)
					{
						timer = 0;
						panel.StartEaseOut();
					}
				}
			}
			else if(timer > 0)
			{
				// After the game ends, any message still showing is eased out at once.
				timer = 0;
				panel.StartEaseOut();
			}
		}
	}
}
