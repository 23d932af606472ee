/// <summary>
/// Holds the leaderboard identifier as one shared, read-only string.
/// </summary>
public static class GameIds
{
	public static readonly string LeaderboardId= "LEADERBOARD_ID_PLACEHOLDER";
}
