// Stands in for the maker's leaderboard bridge (Game Center / Google Play games): the player is not signed in, so nothing is shown.
public class AVGameCenterUnity
{
	public static void ShowLeaderboards()
	{
	}
}
