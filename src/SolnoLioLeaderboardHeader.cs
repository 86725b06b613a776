/// <summary>
/// Pairs a leaderboard category id with its display title; the constructor sets both.
/// </summary>
public class SolnoLioLeaderboardHeader
{
	
	public string categoryId;
	
	public string title;
	
	public SolnoLioLeaderboardHeader(string id, string title)
	{
		categoryId = id;
		
		this.title = title;
	}
}
