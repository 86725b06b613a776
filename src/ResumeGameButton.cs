/*
 * Closes the pause panel and restores a time scale of 1, on click or on Escape, but only while
 * that panel is accepting events.
 */
using UnityEngine;

public class ResumeGameButton : GUI3DButton 
{
	public GUI3DPanel PauseScreen;
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Resume();
		}
	}
	
	public override void OnClick(Vector3 position)
	{
		base.OnClick(position);
		Resume();
	}
	
	private void Resume()
	{
		if(PauseScreen.CheckEvents)
		{
			Time.timeScale = 1;
			PauseScreen.SetVisible(false);
			PauseScreen.CheckEvents = false;
		}
	}
}
