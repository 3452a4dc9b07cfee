// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces (platform services not available here).
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's interfaces declare more members than these stubs do, such as friends and leaderboard
    /// loading.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool, string> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        long value { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}
