/// <summary>
/// Status of one member: energy, bleeding, texture index and break flags.
/// </summary>
public struct ReplayMembersData
{
	public float Energy;
	
	public bool Dismantle;
	
	public bool Bleeding;
	
	public float BleedTimer;
	
	public int CurrentTexture;
	
	public bool IsJointBroke;
}
