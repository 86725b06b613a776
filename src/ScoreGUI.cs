/*
 * Shows the avatar's whole-meter count in the attached text and rewrites the text only when the
 * truncated value changes. If no avatar is found yet, it searches again each physics step.
 */
using UnityEngine;

public class ScoreGUI : MonoBehaviour
{
	private AvatarMovement avatar;
	private GUI3DText text;
	private int lastMeters;
	
	private void Start()
	{
		// Init vars
		text = GetComponent<GUI3DText>();
		text.Text = "0";
		
		// Find main component
		avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
	}
	
	private void FixedUpdate()
	{
		if(avatar == null)
		{
			avatar = (AvatarMovement)FindObjectOfType(typeof(AvatarMovement));
			
			if(avatar == null)
			{
				return;
			}
		}
		
		int current = (int)avatar.Meters;
		if(lastMeters != current)
		{
			text.Text = current.ToString();
			lastMeters = current;
		}
	}
}
