/*
 * Animates an Uploading label by adding a dot every Timer seconds and starting over after four
 * dots. The animation freezes while the shared static Error flag is set.
 */
using UnityEngine;

public class UploadingSign : MonoBehaviour
{
	public static bool Error = false;
	
	public float Timer = 0.2f;
	
	private GUI3DText text;
	private float time = 0;
	private int pointCounter = 0;
	
	private void Start()
	{
		Error = false;
		text = GetComponent<GUI3DText>();
		text.Text = "Uploading";
		time = Timer;
	}
	
	/**
	 * Update the uploading dots
	 */
	private void FixedUpdate()
	{
		if(!Error)
		{
			time -= Time.fixedDeltaTime;
			if(time <= 0)
			{
				// Adding Timer rather than resetting to it carries any overshoot into the next
				// interval.
				time += Timer;
				
				if(pointCounter >= 4)
				{
					pointCounter = 0;
					text.Text = "Uploading";
				}
				else
				{
					text.Text += ".";
					pointCounter++;
				}
			}
		}
	}
}
