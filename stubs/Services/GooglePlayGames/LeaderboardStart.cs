// Stand-in for Google Play Games' GooglePlayGames.BasicApi.LeaderboardStart, LeaderboardCollection and LeaderboardTimeSpan (platform services not available here).
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
