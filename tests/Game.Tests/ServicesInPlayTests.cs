/*
 * Plays through real screens and missions and checks what reaches Google Play Games achievements,
 * Answers events, Heyzap ad tags and scheduled notifications. Each test starts the game, loads a
 * mission, drives it with taps, frame runs and direct game calls, and then reads what the service
 * classes recorded. Ad tests serve Document before StartGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Fabric.Answers;
using GooglePlayGames;
using Heyzap;
using PlanetWars.Enemies;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The services as the game's own screens and events reach them: the mission end's ads, the
    /// achievements and level events of a mission, the daily reward's reminder.
    /// </summary>
    public class ServicesInPlayTests : ServicesTest
    {
        /// <summary>
        /// The ads configuration has three tags, each with probability 1, so the matching ad is
        /// expected every time its tag fires. It also sets a maxWaitTime of 5.
        /// </summary>
        const string Document = "{'maxWaitTime': 5, 'tagsConfiguration': [{'tag': 'PlayNextMissionAd', 'adType': 'Video', 'probability': 1}, " +
            "{'tag': 'PlayerDeath', 'adType': 'Interstitial', 'probability': 1}, {'tag': 'RestartGameAd', 'adType': 'Interstitial', 'probability': 1}]}";

        static IReadOnlyDictionary<string, GooglePlayGames.BasicApi.Achievement> Achievements
        {
            get { return PlayGamesPlatform.Instance.Achievements; }
        }

        /// <summary>
        /// Deals 1000 damage to the DestructibleObject of each named object. The tests rely on this
        /// destroying every target.
        /// </summary>
        static void Destroy(params string[] names)
        {
            foreach (string name in names)
                Host.Program.Find(name, false).GetComponent<DestructibleObject>().TakeDamage(1000);
        }

        [Fact]
        public void AWonMissionReportsItsAchievementsAndLevelEventsAndNextShowsItsAdBeforeTheNextMission()
        {
            ServeDocument(Document);
            StartGame(false);
            PlayerData.UnlockMission(0, 1);
            LoadMission(0, 1);
            // The three targets are destroyed first. The ship is then placed at (0, 10, 60) before
            // the 15-second run that reaches the victory screen.
            Destroy("Hangar", "Silo", "Depot");
            Do("run 3");
            RefsCenter.PlayerShip.transform.position = new Vector3(0, 10, 60);
            Do("run 15");
            Assert.True(Shown("End/Victory"));
            Assert.Equal(3, Achievements["CgkIn8Tlg7wYEAIQCw"].CurrentSteps);
            Assert.Equal(43, Achievements["CgkIn8Tlg7wYEAIQHg"].CurrentSteps);
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQJA"].IsUnlocked && Achievements["CgkIn8Tlg7wYEAIQFg"].IsUnlocked);
            Assert.False(Achievements.ContainsKey("CgkIn8Tlg7wYEAIQFQ"));
            // The four events must arrive in this order. For planet 0, mission 1 the level name is
            // "Deris_1_2", and sideObjectives reports a count of "3".
            Assert.Equal(new[] { "shipChosen", "levelLoaded", "sideObjectives", "levelTime" }, Answers.LoggedEvents.Select(e => e.Name));
            Assert.Equal("Deris_1_2", Answers.LoggedEvents[1].Attributes["level"]);
            Assert.Equal("3", Answers.LoggedEvents[2].Attributes["count"]);

            // Next shows the PlayNextMissionAd video first. After the touch panel and Start, the
            // following mission's scene, Umia_2_1, is active.
            Do("tap Victory/Next");
            Assert.Equal(new[] { "PlayNextMissionAd" }, HZVideoAd.ShownTags);
            Do("run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");
            Assert.Equal("Umia_2_1", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void DestroyedTanksUnlockTheTiersOfTheirChainAtTheirTotalsAndRevealTheNext()
        {
            StartGame(false);
            LoadMission(1, 0);
            // One Tank kill unlocks the first tier of its chain and reveals the second, still
            // locked. A RayTank kill then unlocks that second tier and moves the next ids to 2
            // steps.
            Destroy("Tank(Clone)");
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQGg"].IsUnlocked);
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQGw"].IsRevealed && !Achievements["CgkIn8Tlg7wYEAIQGw"].IsUnlocked);
            Destroy("RayTank(Clone)");
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQGw"].IsUnlocked);
            Assert.Equal(2, Achievements["CgkIn8Tlg7wYEAIQHA"].CurrentSteps);
            Assert.Equal(2, Achievements["CgkIn8Tlg7wYEAIQBg"].CurrentSteps);
        }

        [Fact]
        public void ADeathShowsItsAdBeforeTheDefeatScreenWhoseRestartShowsItsOwn()
        {
            ServeDocument(Document);
            StartGame(false);
            LoadMission(1, 0);
            // Starts true so the check below also fails if the ad never shows. The listener
            // records whether the defeat screen was already visible at the moment the ad appeared.
            bool defeatDuringAd = true;
            HZInterstitialAd.adDisplayListener += (state, tag) => { if (state == "show") defeatDuringAd = Shown("End/Defeat"); };
            RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>().KillPlayer();
            Do("run 4");
            Assert.Equal(new[] { "PlayerDeath" }, HZInterstitialAd.ShownTags);
            Assert.False(defeatDuringAd);
            Assert.True(Shown("End/Defeat"));

            // Restart shows the RestartGameAd interstitial after the death ad and returns to the
            // touch panel.
            Do("tap Defeat/Restart", "run 6");
            Assert.Equal(new[] { "PlayerDeath", "RestartGameAd" }, HZInterstitialAd.ShownTags);
            Assert.True(Shown("TouchPanel"));
        }

        [Fact]
        public void TheDailyRewardTakenAtTheStartIsRemindedAtTheNextDayWhenTheAppGoesToTheBackground()
        {
            StartGame(false);
            Assert.Equal(1, PlayerData.Data.lastDailyRewardId);
            Engine.ApplicationPause(true);
            // Taking the daily reward at start stores the notification id that the pause uses.
            // That notification's delay ends within one second of the next midnight.
            NotificationParams daily = NotificationManager.Scheduled.Single(n => n.Id == PlayerData.Data.lastDailyNotificationId);
            Assert.Equal("Your daily reward is waiting!", daily.Message);
            Assert.InRange(DateTime.Now + daily.Delay - DateTime.Today.AddDays(1), TimeSpan.FromSeconds(-1), TimeSpan.FromSeconds(1));
        }
    }
}
