/*
 * Scrolls a texture by moving the first UV offset at Speed units per second.
 */
using UnityEngine;

public class GUI3DLoopedTexture : GUI3DObject
{
	public Vector2 Speed;

	private void Update()
	{
		TextureOffset1.x += Speed.x * Time.deltaTime;
		// Each frame adds or subtracts at most one unit. For example, 0.95 + 0.2 × 0.5 s gives
		// 1.05, which becomes 0.05; a value of exactly 1.0 is kept.
		if (TextureOffset1.x < 0.0f)
			TextureOffset1.x += 1.0f;
		else if (TextureOffset1.x > 1.0f)
			TextureOffset1.x -= 1.0f;

		TextureOffset1.y += Speed.y * Time.deltaTime;
		if (TextureOffset1.y < 0.0f)
			TextureOffset1.y += 1.0f;
		else if (TextureOffset1.y > 1.0f)
			TextureOffset1.y -= 1.0f;

		UpdateUV();
	}
}
