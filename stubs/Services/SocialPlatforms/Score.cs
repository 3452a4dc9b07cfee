// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.Score (platform services not available here): one reported score.
namespace UnityEngine.SocialPlatforms.Impl
{
    public class Score : IScore
    {
        public Score(string leaderboardID, long value, string userID)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
        }

        public string leaderboardID { get; private set; }
        public long value { get; private set; }
        public string userID { get; private set; }
    }
}
