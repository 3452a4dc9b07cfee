// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (platform services not available here): sign-in, achievements and scores kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    /// <summary>
    /// Sign-in succeeds for a local player. Achievements are kept by id: an increment adds steps,
    /// reporting 0 reveals, reporting 100 unlocks. An achievement counts as incremental with a total
    /// once DefineIncrementalAchievement has named it (as the game's console would), and unlocks when
    /// its steps reach that total. Scores are kept in the order reported; a leaderboard holds each
    /// player's best, highest first.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private static readonly Dictionary<string, int> totalSteps = new Dictionary<string, int>();

        private readonly LocalUser user = new LocalUser("Player", "g0000000001");
        private readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        private readonly List<IScore> scores = new List<IScore>();
        private readonly Dictionary<string, string> names = new Dictionary<string, string>();

        private PlayGamesPlatform()
        {
            names[user.id] = user.userName;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>Stand-in only: gives an achievement its total of steps, as the game's console does.</summary>
        public static void DefineIncrementalAchievement(string id, int steps)
        {
            totalSteps[id] = steps;
        }

        internal static void Clear()
        {
            instance = null;
            totalSteps.Clear();
        }

        public IReadOnlyDictionary<string, Achievement> Achievements
        {
            get { return achievements; }
        }

        public IReadOnlyList<IScore> ReportedScores
        {
            get { return scores; }
        }

        public int AchievementsUIShown { get; private set; }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public void SignOut()
        {
            user.authenticated = false;
            Debug.Log("[PlayGames] signed out");
        }

        public Achievement GetAchievement(string achievementId)
        {
            if (!user.authenticated)
                return null;

            Achievement achievement;
            return achievements.TryGetValue(achievementId, out achievement) ? achievement : Create(achievementId);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Answer(callback, false);
                return;
            }

            Achievement achievement = Stored(achievementID);
            achievement.IsRevealed = true;
            SetSteps(achievement, achievement.CurrentSteps + steps);
            Log(achievement);
            Answer(callback, true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Answer(callback, false);
                return;
            }

            Achievement achievement = Stored(achievementID);
            achievement.IsRevealed = true;
            if (progress >= 100.0)
                achievement.IsUnlocked = true;
            if (achievement.IsIncremental)
                SetSteps(achievement, Math.Max(achievement.CurrentSteps, (int)(progress / 100.0 * achievement.TotalSteps)));
            Log(achievement);
            Answer(callback, true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated)
            {
                Answer(callback, false);
                return;
            }

            scores.Add(new Score(board, score, user.id));
            Debug.Log("[PlayGames] score " + score + " on " + board);
            Answer(callback, true);
        }

        /// <summary>Stand-in only: a score that another player reported to the service.</summary>
        public void ReportScoreOf(string userId, string userName, long score, string board)
        {
            names[userId] = userName;
            scores.Add(new Score(board, score, userId));
        }

        /// <summary>
        /// Up to rowCount ranked rows of the board: from the top, or around the signed-in player's
        /// best. Signed out, the answer is not valid. One public, all-time board is kept per id.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!user.authenticated)
            {
                callback(new LeaderboardScoreData(false, new IScore[0]));
                return;
            }

            List<IScore> board = scores.Where(x => x.leaderboardID == leaderboardId).GroupBy(x => x.userID)
                .Select(g => g.OrderByDescending(x => x.value).First()).OrderByDescending(x => x.value).ToList();
            int first = 0;
            int mine = board.FindIndex(x => x.userID == user.id);
            if (start == LeaderboardStart.PlayerCentered && mine >= 0)
                first = Math.Max(0, Math.Min(mine - rowCount / 2, board.Count - rowCount));
            callback(new LeaderboardScoreData(true, board.Skip(first).Take(rowCount)
                .Select((x, i) => (IScore)new Score(leaderboardId, x.value, x.userID, first + i + 1)).ToArray()));
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Answer(callback, userIDs.Where(names.ContainsKey).Select(id => (IUserProfile)new UserProfile(names[id], id)).ToArray());
        }

        public void ShowAchievementsUI()
        {
            AchievementsUIShown++;
            Debug.Log("[PlayGames] achievements screen shown");
        }

        private static Achievement Create(string id)
        {
            int steps;
            totalSteps.TryGetValue(id, out steps);
            return new Achievement(id, steps);
        }

        private Achievement Stored(string id)
        {
            Achievement achievement;
            if (!achievements.TryGetValue(id, out achievement))
            {
                achievement = Create(id);
                achievements.Add(id, achievement);
            }
            return achievement;
        }

        private static void SetSteps(Achievement achievement, int steps)
        {
            if (achievement.IsIncremental)
            {
                achievement.CurrentSteps = Math.Min(steps, achievement.TotalSteps);
                if (achievement.CurrentSteps >= achievement.TotalSteps)
                    achievement.IsUnlocked = true;
                if (achievement.IsUnlocked)
                    achievement.CurrentSteps = achievement.TotalSteps;
            }
            else
            {
                achievement.CurrentSteps = steps;
            }
        }

        private static void Log(Achievement a)
        {
            Debug.Log("[PlayGames] achievement " + a.Id + (a.IsUnlocked ? " unlocked" : " at " + a.CurrentSteps + (a.IsIncremental ? "/" + a.TotalSteps : "") + " steps"));
        }

        private static void Answer<T>(Action<T> callback, T answer)
        {
            if (callback != null)
                callback(answer);
        }
    }
}
