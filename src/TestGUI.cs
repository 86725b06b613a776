/*
 * Draws a centered Share Replay dialog with the immediate-mode GUI: a box, a Description label, a
 * text field whose text persists in desc between frames, and an Upload button. Every size scales
 * by Multiplier.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour
{
	public GUISkin Skin;

	public float Multiplier = 1.5f;

	private Rect r = new Rect(0f, 0f, 150f, 200f);

	private string desc = string.Empty;

	private void Start()
	{
	}
	
	public void OnGUI()
	{
		GUI.skin = this.Skin;
		this.r.width = 350f * this.Multiplier;
		this.r.height = 130f * this.Multiplier;
		// With Multiplier 1.5, the box is 525 by 195. On a 1024 by 768 screen it starts at x 249.5
		// and y 236.5, 50 pixels above center; Screen.width / 2 uses integer division.
		this.r.x = Screen.width / 2 - this.r.width / 2f;
		this.r.y = Screen.height / 2 - this.r.height / 2f - 50f;
		GUI.Box(this.r, "Share Replay");
		this.r.x += 25f * this.Multiplier;
		this.r.y += 25f * this.Multiplier;
		this.r.width = 300f * this.Multiplier;
		this.r.height = 25f * this.Multiplier;
		GUI.Label(this.r, "Description");
		this.r.y += 25f * this.Multiplier;
		this.desc = GUI.TextField(this.r, this.desc);
		this.r.y += 40f * this.Multiplier;
		this.r.height = 30f * this.Multiplier;
		this.r.width = 90f * this.Multiplier;
		// The narrower button is re-centered horizontally, and y continues down from the text
		// field.
		this.r.x = Screen.width / 2 - this.r.width / 2f;
		if (GUI.Button(this.r, "Upload"))
		{
		}
	}
}
