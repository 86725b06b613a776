public class OpenFeintGameInfo: GameInfo
{
	public string gameName;
	public string productKey;
	public string productSecret;
	public string appId;

	public override string[] GetGameInfo ()
	{
		// This order must match what SolnoLioOF.AuthenticatePlayer reads: name, key, secret, app
		// id.
		return new string[] {gameName, productKey, productSecret, appId};
	}
}
