/// <summary>
/// Achievement backend factory.
/// </summary>
public class SolnoLioFactory
{	
	/// <summary>
	/// Maps the backend enum to that backend's shared instance and returns null for any other
	/// value.
	/// </summary>
	public static SolnoLioBase GetInstance(SolnoLioBackend be)
	{
		switch (be) {
		case SolnoLioBackend.GAMECENTER:
			return SolnoLioGC.GetInstance();
		case SolnoLioBackend.OPENFEINT:
			return SolnoLioOF.GetInstance();
		default:
			return null;
		}
	}
}
