/*
 * Animates an object by stepping its material's texture through AnimTextures every
 * TimeBetweenFrames seconds, wrapping back to the first texture, while circling it around its
 * starting local position at radius Distance and Speed degrees per second.
 */
using UnityEngine;

public class AvatarFalling : MonoBehaviour {
	
	public float TimeBetweenFrames = 15f;
	public Texture2D[] AnimTextures;
	public float Speed = 150f;
	public float Distance = 50f;
	
	private Vector3 offset = Vector3.zero;
	private float angle;
	private Vector3 position;
	private float time;
	private Material material;
	private int textureId;
	
	void Start() {
		// The starting position is the circle's centre; each frame sets the position to centre
		// plus offset instead of adding to it.
		position = transform.localPosition;
		material = renderer.material;
	}
	
	void Update() {
		
		time += Time.deltaTime;
		
		if(time >= TimeBetweenFrames) {
			time -= TimeBetweenFrames;
			textureId++;
			if(textureId >= AnimTextures.Length) {
				textureId = 0;
			}
			material.mainTexture = AnimTextures[textureId];
		}
		angle += Speed * Time.deltaTime;
		if(angle > 360) {
			angle = 0;
		}
		offset.x = Distance * Mathf.Cos(angle * Mathf.Deg2Rad);
		offset.y = Distance * Mathf.Sin(angle * Mathf.Deg2Rad);
		transform.localPosition = position + offset;
		
	}
}
