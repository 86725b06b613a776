/*
 * Drives the head portrait's material from the head member's Energy and the avatar's texture sets.
 * Update keeps looking up the AvatarMovement and the "head" MemberBehaviour and returns until both
 * exist. It then picks a damage index from Energy. On an energy change it shows TexturesC with a
 * red or green flash that fades back to white. Between hits it alternates TexturesA and TexturesB,
 * and at game end it freezes on TexturesC. With fewer than two A textures it only tints the
 * material by energy.
 */
using UnityEngine;

public class MemberGUI : MonoBehaviour 
{
	public MemberBehaviour Member = null;
	public AvatarMovement Avatar = null;
	public int FrameRate = 30;
	public float HitTexTime = 1.0f;
	private float ranges = 0f;
	private float currentRange = 0f;
	private int maxIdx = 0;
	private int lastIdx = 0;
	private float time = 0f;
	private float lastEnergy = 0f;
	private float waitTime = 0f;
	private bool showTexA = false;
	private Color color;
	private bool endGame = false;
	private Material material = null;
	
	void Start () 
	{
		Avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
		GameObject head = GameObject.Find("head");
		if (head != null) {
			Member = head.GetComponent<MemberBehaviour>();
			lastEnergy = Member.Energy;
		}
		lastIdx = 0;
		showTexA = true;
		ranges = 100f / maxIdx;
		material = renderer.material;
		
		if (Avatar != null) 
		{
			// maxIdx is the shortest of the three arrays, so any index below it is valid in all of
			// them.
			maxIdx = Mathf.Min(Mathf.Min(Avatar.TexturesA.Length, Avatar.TexturesB.Length), Avatar.TexturesC.Length);
			if (Avatar.TexturesA.Length > 0) 
			{
				material.mainTexture = Avatar.TexturesA[0];
			}
		}
		color = material.color;
	}
	
	void Update () 
	{
		if (Avatar == null) 
		{
			Avatar = FindObjectOfType(typeof(AvatarMovement)) as AvatarMovement;
			if (Avatar != null) 
			{
				maxIdx = Mathf.Min(Mathf.Min(Avatar.TexturesA.Length, Avatar.TexturesB.Length), Avatar.TexturesC.Length);
				if (Avatar.TexturesA.Length > 0) 
				{
					material.mainTexture = Avatar.TexturesA[0];
				}
			} else 
			{
				return;
			}
		}
		if (Member == null) {
			GameObject head = GameObject.Find("head");
			if (head != null) {
				Member = head.GetComponent<MemberBehaviour>();
				lastEnergy = Member.Energy;
			} else {
				return;
			}
		}
		if (Avatar.TexturesA.Length > 1) 
		{
			// Each channel climbs 1 per second back to 1, so a full red flash fades to white in
			// about a second.
			if (color.g != 1.0f || color.b != 1.0f || color.r != 1.0f)
			{
	            color.g += 1.0f * Time.deltaTime;
				color.b += 1.0f * Time.deltaTime;
				color.r += 1.0f * Time.deltaTime;
				if (color.g > 1.0f)
				{
					color.g = 1.0f;
				}
				if (color.b > 1.0f)
				{
					color.b = 1.0f;
				}
				if (color.r > 1.0f)
				{
					color.r = 1.0f;
				}
				material.color = color;
			}
			if (Member != null && Avatar.TexturesA.Length != 0 && Avatar.TexturesB.Length != 0 && Avatar.TexturesC.Length != 0) 
			{
				// Lost energy maps to an index: with 4 A textures, Energy 30 gives floor(0.7 * 4)
				// = 2 and Energy 0 gives 4. The index is then capped at maxIdx - 1 because B and C
				// may be shorter.
				int newIdx = Mathf.FloorToInt((1.0f - Member.Energy / 100f) * Avatar.TexturesA.Length);
				newIdx = Mathf.Min(newIdx, maxIdx - 1);
				
				// This reduces to MinFallingSpeed / (FrameRate * |velocity.y|). With FrameRate 30,
				// MinFallingSpeed 10 and a fall at 20, the frames flip every 1/60 s, so faster
				// falls animate faster.
				waitTime = 1f / (FrameRate / (Avatar.MinFallingSpeed / Mathf.Abs(Avatar.Root.velocity.y)));
				if (lastEnergy != Member.Energy) 
				{
					// Setting time into the future holds the hit texture for HitTexTime plus
					// waitTime before the A/B flipping resumes.
					time = Time.time + HitTexTime;
					material.mainTexture = Avatar.TexturesC[newIdx];
					if (lastEnergy < Member.Energy) 
					{
						color = Color.green;
					} 
					else 
					{
						color = Color.red;
					}
					material.color = color;
					lastEnergy = Member.Energy;
				}
				else if ((Time.time - time) >= waitTime && !Avatar.EndGame) 
				{
					time = Time.time;
					if (showTexA) 
					{
						material.mainTexture = Avatar.TexturesA[newIdx];
					} 
					else 
					{
						material.mainTexture = Avatar.TexturesB[newIdx];
					}
					showTexA = !showTexA;
				} 
				else if (Avatar.EndGame && !endGame) 
				{
					// The flag makes the end-game texture get set only once.
					endGame  = true;
					material.mainTexture = Avatar.TexturesC[newIdx];
				}
			}
		} 
		else if (lastEnergy != Member.Energy) 
		{
			// Lower energy removes green and blue, so the tint moves toward red, e.g. Energy 50
			// gives 0.5 in both channels.
			color.g = Member.Energy / 100f;
			color.b = Member.Energy / 100f;
			material.color = color;
			lastEnergy = Member.Energy;
		}
	}
}
