// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (platform services not available here): sign-in, achievements and scores kept in memory, the incremental achievements' totals in a table.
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
    /// reporting 0 reveals, reporting 100 unlocks. The achievements that the game increments are
    /// incremental, with the totals of the table below (as the game's console gives them), and
    /// unlock when their steps reach that total. Scores are kept in the order reported; a
    /// leaderboard holds each player's best, highest first.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        // The totals of the tiers of each chain that GameServicesWrapper.IncrementAchievement
        // advances: enemies, buildings, tanks, score (a step for 10 points), electric walls, and
        // the chain of its id 18 (a step for 10).
        private static readonly Dictionary<string, int> totalSteps = new Dictionary<string, int>
        {
            { "CgkIn8Tlg7wYEAIQBg", 10 },
            { "CgkIn8Tlg7wYEAIQBw", 25 },
            { "CgkIn8Tlg7wYEAIQCA", 50 },
            { "CgkIn8Tlg7wYEAIQCQ", 100 },
            { "CgkIn8Tlg7wYEAIQCg", 250 },
            { "CgkIn8Tlg7wYEAIQKg", 500 },
            { "CgkIn8Tlg7wYEAIQKw", 1000 },
            { "CgkIn8Tlg7wYEAIQLA", 2500 },
            { "CgkIn8Tlg7wYEAIQCw", 5 },
            { "CgkIn8Tlg7wYEAIQDA", 10 },
            { "CgkIn8Tlg7wYEAIQDQ", 25 },
            { "CgkIn8Tlg7wYEAIQDg", 50 },
            { "CgkIn8Tlg7wYEAIQDw", 100 },
            { "CgkIn8Tlg7wYEAIQEA", 250 },
            { "CgkIn8Tlg7wYEAIQLQ", 500 },
            { "CgkIn8Tlg7wYEAIQLg", 1000 },
            { "CgkIn8Tlg7wYEAIQLw", 2500 },
            { "CgkIn8Tlg7wYEAIQGg", 1 },
            { "CgkIn8Tlg7wYEAIQGw", 2 },
            { "CgkIn8Tlg7wYEAIQHA", 5 },
            { "CgkIn8Tlg7wYEAIQHQ", 10 },
            { "CgkIn8Tlg7wYEAIQHg", 1000 },
            { "CgkIn8Tlg7wYEAIQIA", 1 },
            { "CgkIn8Tlg7wYEAIQIQ", 2 },
            { "CgkIn8Tlg7wYEAIQIg", 5 },
            { "CgkIn8Tlg7wYEAIQIw", 10 },
            { "CgkIn8Tlg7wYEAIQFw", 100 },
            { "CgkIn8Tlg7wYEAIQGA", 500 },
            { "CgkIn8Tlg7wYEAIQGQ", 1000 },
        };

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

        internal static void Clear()
        {
            instance = null;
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
            // Any report reveals the achievement here, while the plugin reveals only for a
            // progress of 0 and leaves a standard achievement reported between 0 and 100
            // unchanged.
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
            // Only the local player and ids that came through ReportScoreOf get a profile, and
            // other ids are dropped, where the plugin looks each id up on the service.
            Answer(callback, userIDs.Where(names.ContainsKey).Select(id => (IUserProfile)new UserProfile(names[id], id)).ToArray());
        }

        public void ShowAchievementsUI()
        {
            // This only counts and logs the call, where the plugin opens the service's
            // achievements screen over the game.
            AchievementsUIShown++;
            Debug.Log("[PlayGames] achievements screen shown");
        }

        private static Achievement Create(string id)
        {
            int steps;
            // An id missing from the table gets 0 total steps and so counts as a standard
            // achievement, where the service refuses an achievement id it does not know.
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
