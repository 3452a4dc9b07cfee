// Stand-in for Unity's default social platform UnityEngine.SocialPlatforms.Local (platform services not available here).
using System;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// The platform behind Social until another one is activated; it keeps nothing and answers
    /// whether its user is signed in.
    /// </summary>
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser("Local Player", "local");

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
                callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null)
                callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (callback != null)
                callback(Array.IndexOf(userIDs, user.id) >= 0 ? new IUserProfile[] { user } : new IUserProfile[0]);
        }
    }
}
