// Stand-in for Google Play Games' GooglePlayGames.BasicApi.Achievement (platform services not available here): one achievement's state.
namespace GooglePlayGames.BasicApi
{
    public class Achievement
    {
        internal Achievement(string id, int totalSteps)
        {
            Id = id;
            TotalSteps = totalSteps;
        }

        public string Id { get; private set; }
        public bool IsIncremental
        {
            get { return TotalSteps > 0; }
        }
        public int CurrentSteps { get; internal set; }
        public int TotalSteps { get; private set; }
        public bool IsRevealed { get; internal set; }
        public bool IsUnlocked { get; internal set; }
    }
}
