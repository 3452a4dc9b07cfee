/*
 * Provides the shared base for service tests and checks sign-in, achievements, analytics,
 * notifications and bug reports. ServicesTest clears the ads configuration and the WWW host map
 * when built. Serve starts a LoopbackServer and adds a "host=address" entry to the map so requests
 * for that host reach it, and Dispose stops every started server and clears the map. ServicesTests
 * drives the settings, main panel and shop by taps and reads what the service classes recorded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using ElsaFen.TrelloUtils;
using Fabric.Answers;
using GooglePlayGames;
using PlanetWars.GameCore.Energy;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Services start from their first state; the replacement servers a test starts are reached
    /// through UNITY_WWW_HOST_MAP and stopped at its end.
    /// </summary>
    public abstract class ServicesTest : EngineTest, IDisposable
    {
        /// <summary>
        /// Holds every server started through Serve, all disposed when the test ends.
        /// </summary>
        readonly List<LoopbackServer> servers = new List<LoopbackServer>();

        protected ServicesTest()
        {
            // Each test begins with no ad configurations and no host map, so nothing served by an
            // earlier test can be reached.
            ElsaFen.Ads.AdsSystem.AdsConfiguration = new Dictionary<ElsaFen.Ads.AdConfigurationId, ElsaFen.Ads.AdConfiguration>();
            Environment.SetEnvironmentVariable(WWW.HostMapVariable, null);
        }

        protected T Serve<T>(T server, string host) where T : LoopbackServer
        {
            // The started server is kept for Dispose. Entries are joined with ';', and the first
            // starts with ';' because the unset variable reads as null, which concatenates as
            // empty text. For example, serving a DocsServer gives ";config.example=" followed by
            // its address. The server is returned so callers can read what it received.
            servers.Add(server.Start());
            Environment.SetEnvironmentVariable(WWW.HostMapVariable, Environment.GetEnvironmentVariable(WWW.HostMapVariable) + ";" + host + "=" + server.Address);
            return server;
        }

        /// <summary>The ads configuration document, served as its text export.</summary>
        protected void ServeDocument(string text)
        {
            // Writes the text to document.txt under dataPath, which DocsServer then serves for
            // requests to config.example.
            string file = System.IO.Path.Combine(dataPath, "document.txt");
            System.IO.File.WriteAllText(file, text);
            Serve(new DocsServer(file), "config.example");
        }

        /// <summary>Frames with real time between them, for requests polled by their isDone.</summary>
        protected static bool RunUntilAnswered(Func<bool> done)
        {
            // Checks done before each frame and sleeps 1 ms after each step so real time passes
            // between frames. Once the stopwatch passes 10000 ms it returns false, so an
            // unanswered request fails the assertion instead of hanging the test.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > 10000)
                    return false;
                Engine.Step();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// new hides EngineTest's Dispose, but the class lists IDisposable again, so a call made
        /// through the interface reaches this method. Servers are stopped first, then the map is
        /// cleared, then the base cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            servers.ForEach(s => s.Dispose());
            Environment.SetEnvironmentVariable(WWW.HostMapVariable, null);
            base.Dispose();
        }
    }

    public class ServicesTests : ServicesTest
    {
        static IReadOnlyDictionary<string, GooglePlayGames.BasicApi.Achievement> Achievements
        {
            get { return PlayGamesPlatform.Instance.Achievements; }
        }

        [Fact]
        public void SignInAtTheStartOutAndInFromTheSettingsAndTheAchievementsScreenFromTheMainPanel()
        {
            StartGame(false);
            // StartGame signs the user in. While signed out, an unlock records nothing, and after
            // signing back in the same unlock goes through.
            Assert.True(GameServicesWrapper.IsUserLoggedIn());
            Do("tap Settings", "run 0.5");
            Assert.Equal("Sign out", TextOf("User/Label"));
            Do("tap User");
            Assert.False(GameServicesWrapper.IsUserLoggedIn());
            Assert.Equal("Sign in", TextOf("User/Label"));
            GameServicesWrapper.UnlockAchievement(0);
            Assert.Empty(Achievements);

            Do("tap User");
            Assert.Equal("Sign out", TextOf("User/Label"));
            GameServicesWrapper.UnlockAchievement(0);
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQAg"].IsUnlocked);
            Do("tap TopBar/Bar/Back", "run 0.5", "tap Achievements", "run 0.5");
            Assert.Equal(1, PlayGamesPlatform.Instance.AchievementsUIShown);

            // The arena id 1 is mapped to its leaderboard id, and the score is recorded as a
            // single report.
            GameServicesWrapper.ReportScoreToLeaderboard(1500, GameServicesWrapper.GetArenaStringFromId(1));
            var score = Assert.Single(PlayGamesPlatform.Instance.ReportedScores);
            Assert.Equal("CgkIn8Tlg7wYEAIQKA", score.leaderboardID);
            Assert.Equal(1500, score.value);
        }

        [Fact]
        public void AchievementTiersAdvanceTogetherAndTheFinalOneComesAfterAllTheOthers()
        {
            SceneManager.LoadScene("TitleScreen");
            Engine.Run(0.5f);
            string[] tanks = { "CgkIn8Tlg7wYEAIQGg", "CgkIn8Tlg7wYEAIQGw", "CgkIn8Tlg7wYEAIQHA", "CgkIn8Tlg7wYEAIQHQ" };
            // Two single-step increments on chain 19 unlock its first two tiers. The last two stay
            // locked, with the last at 2 steps.
            GameServicesWrapper.IncrementAchievement(19, 1);
            GameServicesWrapper.IncrementAchievement(19, 1);
            Assert.Equal(new[] { true, true, false, false }, tanks.Select(id => Achievements[id].IsUnlocked));
            Assert.Equal(2, Achievements[tanks[3]].CurrentSteps);

            foreach (int chain in new[] { 10, 11, 18, 20, 22 })
                GameServicesWrapper.IncrementAchievement(chain, 0);
            foreach (int id in new[] { 0, 1, 2, 3, 12, 13, 14, 15, 16, 17, 21, 23 })
                GameServicesWrapper.UnlockAchievement(id);
            // Every achievement known at this point is completed directly, yet unlocking 23 still
            // creates no final entry. Only unlocking 24 adds it, which brings the count to 43,
            // unlocked.
            foreach (string id in Achievements.Keys.ToList())
                Social.ReportProgress(id, 100.0, null);
            GameServicesWrapper.UnlockAchievement(23);
            Assert.False(Achievements.ContainsKey("CgkIn8Tlg7wYEAIQJg"));
            GameServicesWrapper.UnlockAchievement(24);
            Assert.Equal(43, Achievements.Count);
            Assert.True(Achievements["CgkIn8Tlg7wYEAIQJg"].IsUnlocked);
        }

        [Fact]
        public void AnalyticsEventsReachTheServiceWithTheirAttributes()
        {
            StartGame(false);
            // Choosing the joystick is logged as mode "Joy". The eridium buy logs its buy type and
            // an item id that begins with gold1000.
            Do("tap Settings", "run 0.5", "tap ControlMode", "run 1.5", "tap Joystick", "tap Accept");
            PlayerData.Data.eridium = 100;
            Do("tap Content/Back", "run 0.5", "tap TopBar/Bar/Back", "run 0.5", "tap Shop", "run 1.5", "tap BuyEridium", "tap Confirm");

            AnswersEvent mode = Assert.Single(Answers.LoggedEvents, e => e.Name == "ChoosedInputMode");
            Assert.Equal("Joy", mode.Attributes["mode"]);
            AnswersEvent buy = Assert.Single(Answers.LoggedEvents, e => e.Name == "buyEvent");
            Assert.Equal("ERIDIUM", buy.Attributes["buyType"]);
            Assert.StartsWith("gold1000", (string)buy.Attributes["buyItem"]);
        }

        [Fact]
        public void GoingToTheBackgroundSchedulesTheRemindersWithTheirTextsAndComingBackClearsThem()
        {
            StartGame(false);
            // With energy at 0 and the daily reward 5 hours away, a pause schedules three
            // reminders in this order: the daily one at about 5 hours, the energy one, and the
            // return reminder at 4 days. The energy reminder's id is stored in the player data,
            // and resuming clears all three.
            PlayerData.Data.energy = 0;
            PlayerData.Data.nextDailyRewardTime = DateTime.Now.AddHours(5).ToString();
            Engine.ApplicationPause(true);
            Assert.Equal(new[] { "Your daily reward is waiting!", "Your energy is full!", "The galaxy needs you, pilot!" }, NotificationManager.Scheduled.Select(n => n.Message));
            Assert.InRange(NotificationManager.Scheduled[0].Delay.TotalHours, 4.9, 5);
            Assert.Equal(TimeSpan.FromDays(4), NotificationManager.Scheduled[2].Delay);
            Assert.Equal(NotificationManager.Scheduled[1].Id, PlayerData.Data.lastEnergyNotificationId);

            Engine.ApplicationPause(false);
            Assert.Empty(NotificationManager.Scheduled);
        }

        [Fact]
        public void NotificationsSwitchedOffInTheSettingsAreClearedAndNoneAreCreated()
        {
            StartGame(false);
            Do("tap Settings", "run 0.5");
            Engine.ApplicationPause(true);
            Assert.Equal(1, NotificationManager.Scheduled.Count(n => n.Message == "The galaxy needs you, pilot!"));
            // Switching notifications off clears the scheduled ones and sets the stored return id
            // to 0. A later pause then schedules nothing.
            Do("tap Notifications");
            Assert.Empty(NotificationManager.Scheduled);
            Assert.Equal(0, PlayerData.Data.lastReturnNotificationId);

            Engine.ApplicationPause(true);
            Assert.Empty(NotificationManager.Scheduled);
        }

        [Fact]
        public void BugReportCreatesItsCardAndThenAttachesTheReportOnlyThroughTheReplacementServer()
        {
            Text progress = new GameObject("Progress", typeof(Text)).GetComponent<Text>();
            TrelloManager manager = new GameObject("BugReport").AddComponent<TrelloManager>();
            byte[] report = Encoding.UTF8.GetBytes("<html>log</html>");
            // With no host map entry for the Trello API, the first report gets no answer within a
            // second, and the progress text stays empty.
            manager.StartCoroutine(manager.SendBugToTrello("Ship falls through the floor", report, progress));
            Engine.Run(1f);
            Assert.Equal("", progress.text);

            // BOARD_NAME is private, so it is read by reflection to name the served board. That
            // board comes second, after one named Other, and has the lists Doing and Backlog.
            string board = (string)typeof(TrelloManager).GetField("BOARD_NAME", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            TrelloServer trello = Serve(new TrelloServer().AddBoard("Other").AddBoard(board, "Doing", "Backlog"), "api.trello.com");
            manager.StartCoroutine(manager.SendBugToTrello("Ship falls through the floor", report, progress));
            // Waits up to 10 seconds for the text to end with DONE. The full text then records
            // each step as OK.
            Assert.True(RunUntilAnswered(() => progress.text.EndsWith("DONE</B>")));
            Assert.Equal(" - OK\n CREATE BUG CARD ON TRELLO - OK\n UPLOAD ATTACHMENT ON TRELLO - OK\n <B>DONE</B>", progress.text);

            TrelloServer.Card card = Assert.Single(trello.Cards);
            Assert.Equal("Ship falls through the floor", card.name);
            // The card goes into the second list of the matching board, Backlog, with a due date
            // of today.
            Assert.Equal(trello.Boards[1].lists[1].id, card.idList);
            Assert.Equal(DateTime.Today, DateTime.Parse(card.due).Date);
            TrelloServer.Attachment attachment = Assert.Single(card.attachments);
            // The attachment name is the title with spaces turned into underscores, then digits,
            // dashes or underscores, then .html. Its bytes equal the report.
            Assert.Matches(@"^Ship_falls_through_the_floor_[-_0-9]+\.html$", attachment.name);
            Assert.Equal("text/html", attachment.mimeType);
            Assert.Equal(report, attachment.data);
            // Card creation is logged before the attachment, and both entries carry the card's id.
            Assert.Equal(new[] { "createCard " + card.id, "addAttachmentToCard " + card.id }, trello.Actions);
        }
    }
}
