/*
 * Drives the main menu's screens end to end through the test engine. Each test reaches the menu
 * with StartAtMenu and steers it with Do command strings (tap, run, set, tilt). It then checks UI
 * text, shown or interactable objects, scene names, and the PlayerData and SerializationSystem
 * state that the screens change. Tests often write save fields directly between steps, and the
 * following run period lets the menu react to them. Two tests change shared settings (the
 * localization index and an ad probability) and set them back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using ElsaFen.Localization;
using ElsaFen.Serialization;
using ElsaFen.UI;
using GooglePlayGames;
using PlanetWars.GameCore.Energy;
using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuScreensTests : EngineTest
    {
        /// <summary>
        /// A saved player who has done both tutorials, at the main menu; the daily reward is not
        /// due unless asked.
        /// </summary>
        static void StartAtMenu(bool dailyRewardDue = false)
        {
            SceneManager.LoadScene("TitleScreen");
            // Half a second lets the title scene start before its save data is edited. The flags
            // set next mark both the game tutorial and the menu tutorial as done.
            Engine.Run(0.5f);
            PlayerData.Data.tutorialCompleted = PlayerData.Data.menuTutorialCompleted = 1;
            // Pushing the next reward an hour ahead keeps the daily reward popup from opening over
            // the menu. Passing true leaves the field as it is, which the daily reward tests rely
            // on.
            if (!dailyRewardDue)
                PlayerData.Data.nextDailyRewardTime = DateTime.Now.AddHours(1).ToString();
            // Starting from the first planet and mission fixes the names, costs and arena ids the
            // tests expect.
            RefsCenter.CurrentPlanetIndex = 0;
            RefsCenter.CurrentMissionIndex = 0;
            // Eight seconds cover the move from the title screen into the MainMenu scene.
            Do("tap TapToStart", "run 8");
        }

        /// <summary>
        /// Returns the mission toggles in hierarchy order, so index 1 is the shown planet's second
        /// mission.
        /// </summary>
        static Toggle[] MissionToggles()
        {
            return Host.Program.Find("Content/Missions", true).GetComponentsInChildren<Toggle>();
        }

        [Fact]
        public void MissionsShowThePlanetsMissionsAndPlayLoadsTheMissionBehindTheOverlay()
        {
            StartAtMenu();
            Do("tap Play", "run 0.5", "tap Missions", "run 0.5");
            // The first planet lists two missions, with the first one selected and its cost and
            // credit reward shown.
            Assert.Equal("Deris", TextOf("WorldUI/PlanetName"));
            Assert.Equal(2, MissionToggles().Length);
            Assert.Equal("Deris: mission 1", TextOf("Description/Title"));
            Assert.Equal("-3", TextOf("Description/Cost"));
            Assert.Equal("Credits", TextOf("Rewards/Item/Name"));
            Assert.Equal("+1000", TextOf("Rewards/Item/Amount"));

            // Next goes down the list and wraps: Deris, Umia (Previous), Deris, Noxis (coming soon).
            Do("tap PreviousPlanet", "run 0.5");
            Assert.Equal("Umia", TextOf("WorldUI/PlanetName"));
            Assert.Equal("Umia: mission 1", TextOf("Description/Title"));
            // Two Next taps from Umia pass Deris and land on Noxis. Noxis has classified content
            // and no Play button or rewards.
            Do("tap NextPlanet", "tap NextPlanet", "run 0.5");
            Assert.Equal("Noxis", TextOf("WorldUI/PlanetName"));
            Assert.Equal("CLASSIFIED", TextOf("Content/Classified"));
            Assert.False(Shown("Description/Play"));
            Assert.False(Shown("Content/Rewards"));
            // Going back to Deris means Play starts its first mission.
            Do("tap PreviousPlanet", "run 0.5");

            // The energy is recorded and no save file exists yet. Starting a mission writes the
            // save.
            float energy = PlayerData.Data.energy;
            Assert.False(File.Exists(SerializationSystem.FilePath));
            Do("tap Description/Play", "run 3");
            Assert.True(File.Exists(SerializationSystem.FilePath));
            // Energy after the mission loads is compared with the recorded value to one decimal
            // place.
            Assert.Equal(energy, PlayerData.Data.energy, 1);
            Assert.Equal("Deris_tutorial", SceneManager.GetActiveScene().name);
            Assert.Equal("Clear the Deris sector 1 of enemy forces.", TextOf("Canvas/Description/Text"));
        }

        [Fact]
        public void LockedMissionsCantBePickedAndUnlockedOnesShowTheirStars()
        {
            StartAtMenu();
            Do("tap Play", "run 0.5", "tap Missions", "run 0.5");
            // The second mission starts locked: it is not interactable, its Lock child is active
            // and its B1 child is not.
            Toggle second = MissionToggles()[1];
            Assert.False(second.IsInteractable());
            Assert.True(second.transform.Find("Lock").gameObject.activeSelf);
            Assert.False(second.transform.Find("B1").gameObject.activeSelf);

            // The save is changed while the panel is open, and leaving and reopening Missions
            // shows the change.
            PlayerData.UnlockMission(0, 1);
            PlayerData.Data.missionsData["0_1"].stars[0] = true;
            PlayerData.Data.missionsData["0_1"].score = 1200;
            Do("tap TopBar/Bar/Back", "run 0.5", "tap Missions", "run 0.5");
            second = MissionToggles()[1];
            Assert.True(second.IsInteractable());
            // On reopening, the newly unlocked mission is selected, so the description shows
            // mission 2 with its score and its higher cost.
            Assert.True(second.isOn);
            // One earned star shows S1 but not S2.
            Assert.True(second.transform.Find("S1").gameObject.activeSelf);
            Assert.False(second.transform.Find("S2").gameObject.activeSelf);
            Assert.Equal("Deris: mission 2", TextOf("Description/Title"));
            Assert.Equal("1200", TextOf("Description/Score"));
            Assert.Equal("-5", TextOf("Description/Cost"));

            // Setting isOn in code updates the description the same way a tap would.
            MissionToggles()[0].isOn = true;
            Assert.Equal("Deris: mission 1", TextOf("Description/Title"));
        }

        [Fact]
        public void WithoutEnoughEnergyTheNoFuelPopupRetriesAndCancels()
        {
            StartAtMenu();
            Do("tap Play", "run 0.5", "tap Missions", "run 0.5");
            // 2.9 is below the first mission's cost of 3 (shown as -3), so Play opens the no fuel
            // popup instead of loading.
            PlayerData.Data.energy = 2.9f;
            Do("tap Description/Play", "run 0.5");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.NoFuelPopup>());
            // Retry with energy still short keeps exactly one popup rather than stacking a second.
            Do("tap Retry", "run 0.5");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.NoFuelPopup>());
            // Cancel closes the popup and stays in the MainMenu scene.
            Do("tap Cancel", "run 0.5");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.NoFuelPopup>());
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

            Do("tap Description/Play", "run 0.5");
            // Once energy equals the cost, Retry goes through and loads the mission scene.
            PlayerData.Data.energy = 3f;
            Do("tap Retry", "run 3");
            Assert.Equal("Deris_tutorial", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ArenaShowsItsTutorialOnceAndPlaysOnlyWithEnoughGold()
        {
            StartAtMenu();
            // 600 gold covers the 500 arena fee checked below.
            PlayerData.Data.gold = 600;
            Do("tap Play", "run 0.5", "tap Arena", "run 0.5");
            // The arena tutorial shows on first entry. HideTutorial closes it, and it stays hidden
            // on the later re-entry.
            Assert.True(Shown("Content/Tutorial"));
            Do("tap HideTutorial");
            Assert.False(Shown("Content/Tutorial"));
            Assert.Equal("Deris arena", TextOf("Content/Title"));
            Assert.Equal("+200", TextOf("Wave5/Item/Amount"));
            Assert.Equal("Eridium", TextOf("Wave10/Item/Name"));
            Assert.Equal("Ammo", TextOf("Wave15/Item/Name"));

            // Previous from Deris reaches the Umia arena, whose fee of 500 appears on the Play
            // button.
            Do("tap Content/Previous");
            Assert.Equal("Umia arena", TextOf("Content/Title"));
            Assert.Equal("Play (500)", TextOf("Content/Play/Text"));
            Assert.True(Interactable("Content/Play"));
            Do("tap TopBar/Bar/Back", "run 0.5");
            // With gold lowered to 400 the fee can't be paid, so Play is disabled after re-entry.
            PlayerData.Data.gold = 400;
            Do("tap Arena", "run 0.5", "tap Content/Next");
            Assert.False(Shown("Content/Tutorial"));
            Assert.False(Interactable("Content/Play"));

            PlayerData.Data.gold = 500;
            // With exactly 500 gold, Play works after moving away and back. The arena played is
            // saved as lastArenaId 1 and loads scene Arena_2.
            Do("tap Content/Previous", "tap Content/Next");
            Do("tap Content/Play", "run 3");
            Assert.Equal(1, PlayerData.Data.lastArenaId);
            Assert.Equal("Arena_2", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Flattens each leaderboard row into "rank name score" text, the form the leaderboard test
        /// compares against.
        /// </summary>
        static string[] Rows()
        {
            return Host.Program.Find("Leaderboard/Rows", true).GetComponentsInChildren<ArenaUserProfile>()
                .Select(row => row.transform.Find("Rank").GetComponent<Text>().text + " " + row.transform.Find("Name").GetComponent<Text>().text
                    + " " + row.transform.Find("Score").GetComponent<Text>().text).ToArray();
        }

        [Fact]
        public void LeaderboardShowsTheBoardsScoresInTheChosenModeAndTimesOutWithoutAnAnswer()
        {
            StartAtMenu();
            string board = GameServicesWrapper.GetArenaStringFromId(0);
            // Thirty rivals post scores from 100 to 3000 in steps of 100, all on the first arena's
            // board.
            for (int i = 1; i <= 30; i++)
                PlayGamesPlatform.Instance.ReportScoreOf("r" + i, "Rival" + i, 100 * i, board);
            // The player reports three scores, but the board later lists Player at 150, so only
            // the best one counts.
            GameServicesWrapper.ReportScoreToLeaderboard(50, board);
            GameServicesWrapper.ReportScoreToLeaderboard(150, board);
            GameServicesWrapper.ReportScoreToLeaderboard(120, board);

            Do("tap Play", "run 0.5", "tap Arena", "run 0.5");
            string[] rows = Rows();
            // The top view holds 25 rows: Rival30 at rank 1 down to Rival6 (600) at rank 25.
            Assert.Equal(25, rows.Length);
            Assert.Equal("1 Rival30 3000", rows[0]);
            Assert.Equal("25 Rival6 600", rows[24]);
            Assert.False(Shown("Leaderboard/Loading"));

            // 29 rivals score 200 or more, so 150 ranks the player 30th and Rival1 31st. The
            // around-me window of 25 rows runs from rank 7 to rank 31, the last entry.
            Do("tap AroundMe");
            rows = Rows();
            Assert.Equal(25, rows.Length);
            Assert.Equal("7 Rival24 2400", rows[0]);
            Assert.Contains("30 Player 150", rows);
            Assert.Equal("31 Rival1 100", rows[24]);

            // The next arena's board has no scores. After 11 seconds it shows no rows and no
            // timeout.
            Do("tap Content/Next", "run 11");
            Assert.Empty(Rows());
            Assert.False(Shown("Leaderboard/Timeout"));

            // Signed out, no answer arrives. Loading still shows at 5 seconds and has given way to
            // Timeout by 11, so the limit falls between the two.
            GameServicesWrapper.LogOutUser();
            Do("tap Top", "run 5");
            Assert.True(Shown("Leaderboard/Loading"));
            Do("run 6");
            Assert.False(Shown("Leaderboard/Loading"));
            Assert.True(Shown("Leaderboard/Timeout"));
        }

        [Fact]
        public void SettingsAreSavedAndTheirButtonsDoTheirWork()
        {
            StartAtMenu();
            // A return notification is scheduled first, so turning notifications off can be seen
            // to clear it.
            PlayerData.Data.lastReturnNotificationId = Notifications.CreateNotification(60f, "title", "message");
            Do("tap Settings", "run 0.5");
            Assert.Equal("Sign out", TextOf("User/Label"));
            // Each tap flips one toggle and the save field behind it.
            Do("tap Music", "tap Sound", "tap InvertX", "tap InvertY");
            Assert.Equal(1, PlayerData.Data.musicMuted);
            Assert.Equal(1, PlayerData.Data.soundMuted);
            Assert.True(PlayerData.Data.revertXAxis && PlayerData.Data.revertYAxis);
            // Turning notifications off sets the flag to 0 and leaves nothing scheduled, including
            // the notification made above.
            Do("tap Notifications");
            Assert.Equal(0, PlayerData.Data.shouldSendNotifications);
            Assert.Empty(NotificationManager.Scheduled);

            // The user button signs out and back in, and its label follows the sign-in state.
            Do("tap User");
            Assert.False(Social.localUser.authenticated);
            Assert.Equal("Sign in", TextOf("User/Label"));
            Do("tap User");
            Assert.Equal("Sign out", TextOf("User/Label"));

            // The opinion button opens a mail link, read back through Application.OpenedURL.
            Do("tap Opinion");
            Assert.Equal("mailto:feedback@studio.example", Application.OpenedURL);

            // Reopening the panel reads the saved values back into the toggles: Music is off
            // because it was muted, and InvertY is on.
            Do("tap TopBar/Bar/Back", "run 0.5", "tap Settings", "run 0.5");
            Assert.False(Host.Program.Find("Content/Music", true).GetComponent<Toggle>().isOn);
            Assert.True(Host.Program.Find("Content/InvertY", true).GetComponent<Toggle>().isOn);
            // The credits scene opens and its Back returns to MainMenu. Energy may grow meanwhile
            // but must not drop.
            float energy = PlayerData.Data.energy;
            Do("tap Credits", "run 4");
            Assert.Equal("Credits", SceneManager.GetActiveScene().name);
            Do("tap Back", "run 4");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.True(PlayerData.Data.energy >= energy);
        }

        [Fact]
        public void LanguageGraphicsInputAndGyroscopeSettings()
        {
            StartAtMenu();
            Do("tap Settings", "run 0.5");
            // The High option is stored as graphics quality 2.
            Do("set Content/Graphics High");
            Assert.Equal(2, PlayerData.Data.graphicsQuality);
            // The language index is reset in finally, so a failed assertion can't leave later
            // tests in the other language.
            try
            {
                Do("set Content/Language Polski");
                Assert.Equal("Poziom 1 (0 PD)", TextOf("TopBar/Bar/Level"));
                Assert.Equal("Zaloguj", LocalizationSystem.GetText("LOGIN_TEXT"));
                Assert.Equal("Wysoki", TextOf("Content/Graphics/Label"));
                Assert.Equal("Przechylanie", TextOf("Content/InputMode/Label"));
                Do("set Content/Language English");
                Assert.Equal("Level 1 (0 XP)", TextOf("TopBar/Bar/Level"));
            }
            finally
            {
                LocalizationSystem.Index = 0;
            }
            // The Joystick option is stored as input mode 1.
            Do("set Content/InputMode Joystick");
            Assert.Equal(1, PlayerData.Data.inputMode);

            // The sensitivity slider starts at 0.5. Setting it to 1 stores 4.1 horizontal and 2.3
            // vertical sensitivity.
            Slider sensitivity = Host.Program.Find("Gyro/Sensitivity", true).GetComponent<Slider>();
            Assert.Equal(0.5f, sensitivity.value, 3);
            Do("set Gyro/Sensitivity 1");
            Assert.Equal(4.1f, PlayerData.Data.horizontalSensitivity, 3);
            Assert.Equal(2.3f, PlayerData.Data.verticalSensitivity, 3);

            // A tilt of 0.5 moves the gyro point to x 15. Calibrate brings it back to 0 under the
            // same tilt.
            Transform point = Host.Program.Find("Gyro/Point", true).transform;
            Do("tilt 0.5 1 0", "run 0.1");
            Assert.Equal(15f, point.localPosition.x, 1);
            Do("tap Calibrate", "run 0.1");
            Assert.Equal(0f, point.localPosition.x, 1);
        }

        [Fact]
        public void StatisticsShowTheSaveAndChooseAnAvatarShareAndShowTheAdOnlyOnLeaving()
        {
            StartAtMenu();
            // A probability of 1 makes the exit ad certain. The finally block sets it back to 0.3.
            ElsaFen.Ads.AdsSystem.AdsConfiguration[ElsaFen.Ads.AdConfigurationId.ExitPlayerScreen].probability = 1f;
            try
            {
                // The save is filled with known values that the statistics text is checked
                // against.
                PlayerData.Data.playerName = "Ace";
                PlayerData.Data.avatarId = 2;
                PlayerData.Data.experiencePoints = 150;
                PlayerData.AddGold(300);
                PlayerData.AddEridium(7);
                PlayerData.Data.playTime = 3725;
                PlayerData.Data.missionsData["0_0"].stars = new[] { true, true, false };
                PlayerData.UnlockMission(0, 1);
                PlayerData.Data.enemiesDestroyed = 12;
                PlayerData.Data.deaths = 4;
                Do("tap PlayerName", "run 0.5");
                // Tapping the player name opens statistics, and no interstitial is shown on the
                // way in.
                Assert.Equal(PanelType.StatisticsPanel, PanelSwitcher.currentPanel.panelType);
                Assert.Empty(Heyzap.HZInterstitialAd.ShownTags);
                Assert.Equal("Ace", TextOf("Content/Name"));
                Assert.Equal("Level 2", TextOf("Content/Level"));
                Assert.Equal("Exp 50/150", TextOf("Content/Exp"));
                Assert.Equal("Nomads", TextOf("Content/FractionName"));
                Assert.Equal("+5% speed", TextOf("Content/FractionBonus"));
                // playTime 3725 seconds prints as 01:02:05 (3600 + 120 + 5). It is followed by
                // gold 300, eridium 7, two counts that reflect the missions data set above,
                // enemies 12, a count left at 0, and deaths 4.
                Assert.Equal("\n\n01:02:05\n300\n7\n1/8\n2/24\n12\n0\n4", TextOf("Content/Values").Replace("\r", ""));

                // The avatar chooser lists four avatars. Clicking the one at index 2 stores sprite
                // id 2 and closes the chooser.
                Do("tap Content/Avatar", "run 0.1");
                AvatarPrefab[] avatars = UnityEngine.Object.FindObjectsOfType<AvatarPrefab>();
                Assert.Equal(4, avatars.Length);
                avatars[2].GetComponent<Button>().onClick.Invoke();
                Assert.Equal(2, PlayerData.Data.avatarSpriteId);
                Assert.False(Shown("Content/ChooseAvatar"));

                // Share logs its event at once. The screenshot file exists only after a further
                // run.
                Do("tap Share");
                Assert.Contains(Fabric.Answers.Answers.LoggedEvents, e => e.Name == "share");
                Do("run 0.1");
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "statistics.png")));

                // Leaving the panel is what shows the interstitial, once.
                Do("tap TopBar/Bar/Back", "run 0.5");
                Assert.Single(Heyzap.HZInterstitialAd.ShownTags);
            }
            finally
            {
                ElsaFen.Ads.AdsSystem.AdsConfiguration[ElsaFen.Ads.AdConfigurationId.ExitPlayerScreen].probability = 0.3f;
            }
        }

        [Fact]
        public void TrophiesShowEarnedOnesOnTheShelfAndBrowseWithTheirCameraHolders()
        {
            StartAtMenu();
            // The shelf light turns on as soon as gold reaches the trophy's 100K goal, with no
            // panel reopen needed.
            Assert.False(Shown("TrophyShelf/Bogacz/Light"));
            PlayerData.AddGold(100000);
            Assert.True(Shown("TrophyShelf/Bogacz/Light"));
            Assert.False(Shown("TrophyShelf/Kolekcjoner/Light"));

            Do("tap TrophyShelf", "run 0.5");
            Assert.Equal(PanelType.TrophiesPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("Tycoon", TextOf("Content/Title"));
            Assert.Equal("100K / 100K", TextOf("Bogacz/Gold/Progress"));
            // The trophies camera sits at holder H0 for the first trophy and moves to H1 after
            // Next.
            Assert.Equal(Host.Program.Find("Holders/H0", false).transform.position, Host.Program.Find("TrophiesPosition", false).transform.position);
            Do("tap Content/Next", "run 0.5");
            Assert.Equal("To the end of the world", TextOf("Content/Title"));
            Assert.Equal(Host.Program.Find("Holders/H1", false).transform.position, Host.Program.Find("TrophiesPosition", false).transform.position);
            // From the second trophy, two Previous taps wrap around to the last one.
            Do("tap Content/Previous", "tap Content/Previous", "run 0.5");
            Assert.Equal("Lord and master", TextOf("Content/Title"));
            Assert.Equal("0 / 1K", TextOf("PanIWladca/Enemies/Progress"));
            Do("tap TopBar/Bar/Back", "run 0.5");
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
        }

        [Fact]
        public void ArtifactResearchStartsForScrapOrEridiumAndRaisesTheLevelWhenItsTimeIsUp()
        {
            StartAtMenu();
            PlayerData.Data.gold = 5000;
            // With 5000 gold and 5 eridium, Natori's research offers only the scrap option.
            PlayerData.Data.eridium = 5;
            Do("tap Artifacts", "run 0.5");
            Assert.Equal("Natori", TextOf("Content/Title"));
            Assert.Equal("odblokuj", TextOf("Content/Description"));
            Do("tap Natori/ResearchButton", "run 0.1");
            Assert.False(Shown("Content/Buttons"));
            Assert.True(Shown("Natori/Research/Scrap"));
            Assert.False(Shown("Natori/Research/Eridium"));

            // Research costs 1000 gold (5000 to 4000). A second tap while it runs takes nothing,
            // and the level stays at 0.
            Do("tap Natori/Research/Scrap", "run 0.6");
            Assert.Equal(4000, PlayerData.Data.gold);
            ArtifactSerializationData natori = SerializationSystem.Data.artifactsData[ArtifactNames.Natori];
            Do("tap Natori/Research/Scrap", "run 0.6");
            Assert.Equal(4000, PlayerData.Data.gold);
            Assert.Equal(0, natori.currentLevel);

            // Backdating the start by 11 minutes lets the next update finish the research. The
            // level becomes 1, the start resets to MinValue, and the multiplier becomes 0.01.
            natori.researchTimeStart = DateTime.UtcNow.AddMinutes(-11);
            Do("run 0.6");
            Assert.Equal(1, natori.currentLevel);
            Assert.Equal(DateTime.MinValue, natori.researchTimeStart);
            Assert.Equal(0.01f, ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Natori), 4);

            // Moving to the next artifact and back refreshes the description for the researched
            // level.
            Do("tap Natori/Research/Back", "tap Content/Buttons/Next", "tap Content/Buttons/Previous", "run 0.1");
            Assert.StartsWith("______ ______ _______ An _______ ", TextOf("Content/Description"));
        }

        [Fact]
        public void ALoginOnTheNextDayAddsADayToTheDailyLoginTrophy()
        {
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
            PlayerData.Data.tutorialCompleted = PlayerData.Data.menuTutorialCompleted = 1;
            // A last login on yesterday's UTC date makes this entry a next-day login, which raises
            // the trophy count from 2 to 3.
            SerializationSystem.Data.playerData.lastLoginTime = DateTime.UtcNow.Date.AddDays(-1);
            SerializationSystem.Data.trophiesData[TrophiesNames.CodziennaRutyna].amountCurrent = 2;
            Do("tap TapToStart", "run 8");
            Assert.Equal(3, SerializationSystem.Data.trophiesData[TrophiesNames.CodziennaRutyna].amountCurrent);
        }

        [Fact]
        public void AResearchOfAnHourOrMoreEnds()
        {
            StartAtMenu();
            ArtifactSerializationData ea = SerializationSystem.Data.artifactsData[ArtifactNames.Ea];
            ea.currentLevel = 5;
            // At level 5, 59 minutes of research is not enough but 61 is, so this research takes
            // about an hour.
            ea.researchTimeStart = DateTime.UtcNow.AddMinutes(-59);
            Do("tap Artifacts", "run 0.5", "tap Content/Buttons/Next", "tap Ea/ResearchButton", "run 0.6");
            Assert.Equal(5, ea.currentLevel);
            ea.researchTimeStart = DateTime.UtcNow.AddMinutes(-61);
            Do("run 0.6");
            Assert.Equal(6, ea.currentLevel);
        }

        [Fact]
        public void TheDailyRewardOpensOnArrivalWhenDueGrantsItAndSetsTheNextTime()
        {
            StartAtMenu(true);
            // Arrival with the reward due grants reward 1 (+100 gold), sets lastDailyRewardId to
            // 1, and moves the next time to the start of tomorrow.
            Assert.Equal("+100", TextOf("Rewards/Item/Amount"));
            Assert.Equal(100, PlayerData.Data.gold);
            Assert.Equal(1, PlayerData.Data.lastDailyRewardId);
            Assert.Equal(DateTime.Today.AddDays(1), DateTime.Parse(PlayerData.Data.nextDailyRewardTime));
            // After Collect the popup is gone, and going to settings and back does not reopen it.
            Do("tap Collect", "run 0.1");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.DailyRewardsPopup>());
            Do("tap Settings", "run 0.5", "tap TopBar/Bar/Back", "run 0.5");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.DailyRewardsPopup>());
        }

        [Fact]
        public void TheDailyRewardWaitsForItsTimeAndGoesOnToTheNextDay()
        {
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
            PlayerData.Data.tutorialCompleted = PlayerData.Data.menuTutorialCompleted = 1;
            // With reward 1 taken and its time a minute past, entry grants the next reward: 200
            // gold and energy from 10 to 15, with the id moving to 2.
            PlayerData.Data.lastDailyRewardId = 1;
            PlayerData.Data.nextDailyRewardTime = DateTime.Now.AddMinutes(-1).ToString();
            PlayerData.Data.energy = 10;
            Do("tap TapToStart", "run 8");
            Assert.Equal("Energy", TextOf("Rewards/Item(Clone)/Name"));
            Assert.Equal(200, PlayerData.Data.gold);
            Assert.Equal(15f, PlayerData.Data.energy, 0);
            Assert.Equal(2, PlayerData.Data.lastDailyRewardId);

            // After the engine reset and re-registration of scenes, entering with the due flag no
            // longer opens the popup.
            Engine.Reset();
            Host.Scenes.Register();
            StartAtMenu(true);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.DailyRewardsPopup>());
        }

        [Fact]
        public void WatchingAnAdGrantsItsRewardAndNewsShowTheUpdates()
        {
            StartAtMenu();
            // The ad reward popup offers 200 credits. Claiming them disables that choice, and
            // eridium stays available and adds 2.
            Do("tap AdReward", "run 0.5");
            Assert.Equal("+200", TextOf("Credits/Amount"));
            Do("tap AdRewardPopup(Clone)/Credits", "run 0.5");
            Assert.Equal(200, PlayerData.Data.gold);
            Assert.False(Interactable("AdRewardPopup(Clone)/Credits"));
            Assert.True(Interactable("AdRewardPopup(Clone)/Eridium"));
            Do("tap AdRewardPopup(Clone)/Eridium", "run 0.5");
            Assert.Equal(2, PlayerData.Data.eridium);
            Do("tap Close", "run 0.1");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ElsaFen.Popups.AdRewardPopup>());

            // News opens the update popup with its title and date.
            Do("tap News", "run 0.1");
            Assert.Equal("New planets", TextOf("UpdatePopup(Clone)/Title"));
            Assert.Equal("2018-06-01", TextOf("UpdatePopup(Clone)/Date"));
        }

        [Fact]
        public void EnergyCountsUpToTheMaximumBoostsShowUntilTheyExpireAndTheBackgroundSchedulesNotifications()
        {
            StartAtMenu();
            // 10.995 energy passes 11 within 2.5 seconds and shows against a maximum of 21. The
            // refill timer shows while energy is below the maximum.
            PlayerData.Data.energy = 10.995f;
            PlayerData.Data.gold = 777;
            Do("run 2.5");
            Assert.Equal("11/21", TextOf("TopBar/Bar/EnergyLabel"));
            Assert.Equal("777", TextOf("TopBar/Bar/GoldLabel"));
            Assert.True(Shown("EnergyLabel/Timer"));

            // At 21 of 21 the timer hides. A boost 95 seconds out, read about a second later,
            // prints starting with 1m 3.
            PlayerData.Data.boosts.Add(new Boost("energyboost", DateTime.Now.AddSeconds(95).ToString()));
            PlayerData.Data.energy = 20.99f;
            Do("run 1.1");
            Assert.Equal("21/21", TextOf("TopBar/Bar/EnergyLabel"));
            Assert.False(Shown("EnergyLabel/Timer"));
            Assert.StartsWith("1m 3", TextOf("Boosts/EnergyBoost"));
            Assert.False(Shown("Boosts/GoldBoost"));
            // An expired boost is removed from the list and its label is hidden on the next
            // update.
            PlayerData.Data.boosts[0].expiresAt = DateTime.Now.AddSeconds(-1).ToString();
            Do("run 1.1");
            Assert.Empty(PlayerData.Data.boosts);
            Assert.False(Shown("Boosts/EnergyBoost"));

            // Pausing with 15 of 21 energy schedules three notifications and saves. The energy
            // notification's delay is the 6 missing points times 300 seconds.
            PlayerData.Data.energy = 15f;
            PlayerData.Data.nextDailyRewardTime = DateTime.Now.AddHours(3).ToString();
            Engine.ApplicationPause(true);
            Assert.Equal(3, NotificationManager.Scheduled.Count);
            Assert.Equal(TimeSpan.FromSeconds(6 * 300), NotificationManager.Scheduled.Single(n => n.Id == PlayerData.Data.lastEnergyNotificationId).Delay);
            Assert.True(File.Exists(SerializationSystem.FilePath));
            Assert.NotEqual(string.Empty, PlayerData.Data.lastEnergyAddTime);
        }
    }
}
