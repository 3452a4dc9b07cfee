/*
 * Checks the player-data rules the game's screens depend on: currency totals, experience levels,
 * mission locks, boost expiry, artifact multipliers and dialog flags. Each fact changes the data
 * EngineTest prepares, either through PlayerData or directly in SerializationSystem.Data, and then
 * reads the result back through the same accessors.
 */
using System;
using ElsaFen.Serialization;
using PlanetWars.Data;
using Xunit;

namespace Game.Tests
{
    public class PlayerDataTests : EngineTest
    {
        [Fact]
        public void GoldAndEridiumAreSpentAndTotalled()
        {
            // Spending is a negative add. Gold goes 500 then -200 to leave 300, while totalGold
            // and the Bogacz trophy count only the 500 earned. Eridium behaves the same way: 50 -
            // 20 = 30, with a total of 50.
            PlayerData.AddGold(500);
            PlayerData.AddGold(-200);
            PlayerData.AddEridium(50);
            PlayerData.AddEridium(-20);
            Assert.Equal(300, PlayerData.Data.gold);
            Assert.Equal(500, PlayerData.Data.totalGold);
            Assert.Equal(500, SerializationSystem.Data.trophiesData[TrophiesNames.Bogacz].amountCurrent);
            Assert.Equal(30, PlayerData.Data.eridium);
            Assert.Equal(50, PlayerData.Data.totalEridium);

            // TryBuy refuses a price above the balance and leaves gold untouched. A price equal to
            // the balance succeeds and brings gold to 0, and totalGold does not drop.
            Assert.False(PlayerData.TryBuy(301));
            Assert.Equal(300, PlayerData.Data.gold);
            Assert.True(PlayerData.TryBuy(300));
            Assert.Equal(0, PlayerData.Data.gold);
            Assert.Equal(500, PlayerData.Data.totalGold);
        }

        [Fact]
        public void LevelFollowsTheExperienceThresholds()
        {
            // levels[i] is the experience needed for level i + 1. So levels[1] - 1 points is still
            // level 1, levels[1] is level 2, and any amount past the last threshold stops at
            // levels.Length.
            int[] levels = DataCenter.playerLevels.Get.levels;
            Assert.Equal(1, PlayerData.GetLevel(0));
            Assert.Equal(1, PlayerData.GetLevel(levels[1] - 1));
            Assert.Equal(2, PlayerData.GetLevel(levels[1]));
            Assert.Equal(levels.Length, PlayerData.GetLevel(levels[levels.Length - 1] + 100000));

            PlayerData.Data.experiencePoints = levels[2];
            Assert.Equal(3, PlayerData.Level);
            Assert.Equal(3, PlayerData.Data.level);
        }

        [Fact]
        public void MissionsAreLockedUntilUnlockedByKey()
        {
            try
            {
                RefsCenter.CurrentPlanetIndex = 1;
                RefsCenter.CurrentMissionIndex = 0;
                // Mission keys take the form "planet_mission", here "1_0". Mission 0_0 starts
                // open, and the others stay locked until UnlockMission adds their key.
                Assert.Equal("1_0", PlayerData.GetCurrentMisisonKey());
                Assert.False(PlayerData.IsMissionLocked(0, 0));
                Assert.True(PlayerData.IsCurrentMissionLocked());

                PlayerData.UnlockMission(1, 0);
                Assert.False(PlayerData.IsCurrentMissionLocked());
                Assert.True(PlayerData.IsMissionLocked(1, 1));

                // Unlocking a mission that is already open keeps its existing entry, so the score
                // set here survives the second call.
                PlayerData.Data.missionsData["1_0"].score = 10;
                PlayerData.UnlockMission(1, 0);
                Assert.Equal(10, PlayerData.Data.missionsData["1_0"].score);
            }
            finally
            {
                RefsCenter.CurrentPlanetIndex = 0;
                RefsCenter.CurrentMissionIndex = 0;
            }
        }

        [Fact]
        public void BoughtBoostIsActiveUntilItExpires()
        {
            ShopItem boost = ShopDatabase.FindShopItemById("goldboost");
            PlayerData.AddEridium(40);
            boost.Buy(BuyType.ERIDIUM);
            Assert.Equal(0, PlayerData.Data.eridium);
            Assert.True(PlayerData.HasActiveBoostOfType("goldboost"));
            Assert.InRange(PlayerData.GetRemainingBoostTime("goldboost").TotalHours, 23.9, 24.0);
            Assert.False(boost.IsAvailableToBuy());
            Assert.False(PlayerData.HasActiveBoostOfType("experienceboost"));

            PlayerData.Data.boosts.Clear();
            // A boost past its expiry and a boost whose time cannot be parsed both count as
            // inactive with zero time left, so the item can be bought again.
            PlayerData.Data.boosts.Add(new Boost("goldboost", DateTime.Now.AddMinutes(-1).ToString()));
            PlayerData.Data.boosts.Add(new Boost("goldboost", "not a date"));
            Assert.False(PlayerData.HasActiveBoostOfType("goldboost"));
            Assert.Equal(TimeSpan.Zero, PlayerData.GetRemainingBoostTime("goldboost"));
            Assert.True(boost.IsAvailableToBuy());
        }

        [Fact]
        public void ArtifactMultiplierGrowsWithItsLevel()
        {
            Assert.Equal(0f, ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Omikron));
            // The multiplier is 0 at level 0 and 0.03 at level 3, compared to five decimal places.
            // An artifact with no entry gives 0 instead of failing.
            SerializationSystem.Data.artifactsData[ArtifactNames.Omikron].currentLevel = 3;
            Assert.Equal(0.03f, ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Omikron), 5);

            SerializationSystem.Data.artifactsData.Remove(ArtifactNames.Sharaf);
            Assert.Equal(0f, ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Sharaf));
        }

        [Fact]
        public void UnseenDialogShowsUntilSetOtherwise()
        {
            // A dialog id with no stored entry reads as shouldShow true, and setting one id leaves
            // the others at that default.
            Assert.True(PlayerData.GetDialogDataById("intro").shouldShow);
            PlayerData.SetDialogDataById("intro", new DialogDataProperty { shouldShow = false });
            Assert.False(PlayerData.GetDialogDataById("intro").shouldShow);
            Assert.True(PlayerData.GetDialogDataById("other").shouldShow);
        }
    }
}
