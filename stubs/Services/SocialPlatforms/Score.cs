// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.Score (platform services not available here): one reported score.
namespace UnityEngine.SocialPlatforms.Impl
{
    public class Score : IScore
    {
        public Score(string leaderboardID, long value, string userID, int rank = 0)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
            this.rank = rank;
        }

        public string leaderboardID { get; private set; }
        public long value { get; private set; }
        public string userID { get; private set; }
        public int rank { get; private set; }
    }
}
