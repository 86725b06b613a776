/// <summary>
/// Keys for messages about timeouts, connectivity and leaderboard status.
/// </summary>
public enum StringConsts
{
	TIMEOUT,
	GC_CONNECTING,
	NO_INTERNET,
	GC_PLAYER_LOGGED_OUT,
	GC_IS_OFFLINE,
	LB_TRYING_TO_GET_OFFLINE
}
