using UnityEngine;

/// <summary>
/// Alternates between ImageMaterial and SecondFrame every TimeBetweenFrames seconds.
/// </summary>
public class TwoFramesAnimation : GUI3DObject {
	
	float time;
	bool first = true;
	
	public float TimeBetweenFrames = 1f;
	
	public Material SecondFrame;
	
	// Use this for initialization
	void Start () {
		time = TimeBetweenFrames;
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		if(time <= 0) {
			// Adding the period instead of resetting keeps the timing even when a frame overshoots
			// it.
			time += TimeBetweenFrames;
			if (first) {
				renderer.material = SecondFrame;
			} else {
				renderer.material = ImageMaterial;
			}
			first = !first;
		}
	}
	
}
