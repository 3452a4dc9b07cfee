// Stand-in for Google Play Games' GooglePlayGames.BasicApi.LeaderboardStart (platform services not available here).
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
