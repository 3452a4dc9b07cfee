// Stand-in for Google Play Games' GooglePlayGames.BasicApi.LeaderboardScoreData (platform services not available here): the rows of one leaderboard request.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(bool valid, IScore[] scores)
        {
            Valid = valid;
            Scores = scores;
        }

        public bool Valid { get; private set; }
        public IScore[] Scores { get; private set; }
    }
}
