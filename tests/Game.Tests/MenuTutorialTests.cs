/*
 * Drives the menu tutorial from start to finish through the Do command scripts inherited from
 * EngineTest. PlayTheTutorial is the shared path: the intro, a caller-chosen command, the hangar,
 * then each entry of Steps in order. Before each step's button is tapped, it checks the manager's
 * step index and the dialog text against that entry. Each test then checks what follows: entering
 * the first mission, spending in the shop after a later win, a second start reaching the main
 * menu, and a second start after an unfinished tutorial going back to the intro.
 */
using ElsaFen.UI;
using PlanetWars.MenuTutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTutorialTests : EngineTest
    {
        // Each step: the dialog's text, then the one button it asks for.
        static readonly string[][] Steps =
        {
            new[] { "Open the workshop.", "tap Workshop" },
            new[] { "Buy your first ship.", "tap BuyGold" },
            new[] { "Confirm the purchase.", "tap Confirm" },
            new[] { "Go back to the menu.", "tap TopBar/Bar/Back" },
            new[] { "Open the armory.", "tap Armory" },
            new[] { "Buy a weapon.", "tap Buy" },
            new[] { "Confirm the purchase.", "tap Confirm" },
            new[] { "Look at the special weapons.", "tap Special" },
            new[] { "Go back to the menu.", "tap TopBar/Bar/Back" },
            new[] { "Press Play.", "tap Play" },
            new[] { "Choose the missions.", "tap Missions" },
            new[] { "Start your first mission.", "tap Description/Play" },
        };

        /// <summary>
        /// The faction argument is any Do command run right after the intro. The tests pass "run 0"
        /// or "tap Next", and the third test checks the avatar that "tap Next" leaves behind.
        /// </summary>
        static void PlayTheTutorial(string faction)
        {
            PlayIntro();
            Do(faction, "tap LoadHangar", "run 1");
            for (int step = 0; step < Steps.Length; step++)
            {
                // The index is checked before every tap. A button that skips a step or fails to
                // advance fails on the next iteration, and the last tap's effect is left for the
                // caller to check.
                Assert.Equal(step, MenuTutorialManager.CurrentTutorialStep);
                Assert.Equal(Steps[step][0], Host.Program.Find("MenuTutorial_DialogPanel/Text", true).GetComponent<Text>().text);
                Do(Steps[step][1], "run 0.5");
            }
        }

        [Fact]
        public void ANewPlayerWalksTheMenuTutorialPressingOnlyEachStepsButtonIntoTheFirstMission()
        {
            PlayTheTutorial("run 0");
            Assert.False(MenuTutorialManager.IsTutorialActive);
            Assert.False(Host.Program.Find("MenuTutorial_DialogPanel", false).activeSelf);
            Assert.Equal(1, PlayerData.Data.menuTutorialCompleted);
            // Exactly these two items, in this order, prove that each Buy/Confirm pair adds one
            // item and that no other step buys anything.
            Assert.Equal(new[] { "x5", "laser" }, PlayerData.Data.ownedItems);
            Do("run 5");
            Assert.Equal("Deris_tutorial", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Only the first drag value changes between turns, so x alone sets how far the ship turns;
        /// the tests use 0.3 and 0.7.
        /// </summary>
        static void Turn(string x)
        {
            Do("drag RotateStick " + x + " 0.5", "run 0.3", "release RotateStick", "run 1.5");
        }

        [Fact]
        public void TheTutorialLevelAndOneWinOfDerisTwoPayForTheDearestItemInEachCurrency()
        {
            PlayTheTutorial("run 0");
            Do("run 11", "tap TouchPanel", "run 3", "tap Start", "run 2", "tap Joystick", "tap Accept", "run 0.5");
            // Each stick is dragged to two values in turn. Split(' ')[0] drops the value, so
            // release gets the bare name: "MoveStick 0.5" releases "MoveStick".
            foreach (string stick in new[] { "RotateStick 0", "RotateStick 0.5", "MoveStick 0", "MoveStick 0.5" })
                Do("drag " + stick + " 0", "run 1", "release " + stick.Split(' ')[0], "run 3");
            // Returns from the tutorial level's end screen to the menu, then enters the next
            // mission by the same Play, Missions, Description/Play route as the tutorial's last
            // steps.
            Do("run 4", "tap End/Menu", "run 8", "tap Play", "run 0.5", "tap Missions", "run 0.5", "tap Description/Play", "run 6", "tap TouchPanel", "run 3", "tap Start", "run 1");

            // Deris 2 on the sticks: the Hangar ahead, the Silo on the right, the Depot on the left, then the beacon.
            foreach (string[] turns in new[] { new string[0], new[] { "0.3" }, new[] { "0.7", "0.7" } })
            {
                // The ship is never turned back between passes, so the turns add up: none, then
                // 0.3, then 0.7 twice.
                foreach (string turn in turns)
                    Turn(turn);
                Do("hold PrimaryFire", "run 4", "release PrimaryFire", "run 0.5");
            }
            Turn("0.3");
            Do("drag MoveStick 0.5 0", "run 1.3", "drag MoveStick 0.5 1", "run 0.8", "release MoveStick", "run 15");
            Assert.True(Shown("End/Victory"));

            // The dearest purchases payable in one currency only: the gold miner (eridium), the channel laser (credits).
            Do("tap End/Menu", "run 8", "tap Shop", "run 1.5", "tap Tabs/UTILITIES", "run 0.2", "tap BuyEridium 6", "tap Confirm", "run 0.2");
            Do("tap TopBar/Bar/Back", "run 0.5", "tap Armory", "run 1", "tap Special", "run 0.3", "tap Buy", "tap Confirm", "run 0.2");
            // The two purchases land in different lists: the miner in ownedItems, the laser in
            // secondaryWeapons.
            Assert.Contains("goldminer", PlayerData.Data.ownedItems);
            Assert.Contains(WeaponType.ChannelLaser, PlayerData.Data.secondaryWeapons);
        }

        [Fact]
        public void AfterTheTutorialASecondStartGoesStraightToTheMainMenuWithTheNameAndFactionKept()
        {
            PlayTheTutorial("tap Next");
            // A new player has no way to a name before the tutorial ends (only the shop's change-name item).
            PlayerData.Data.playerName = "Ace";
            Do("run 5");
            Engine.ApplicationPause(true);

            // Starts a second run inside the same test; the asserts below judge what the second
            // title screen start makes of the first session's data.
            NewStart();
            SceneManager.LoadScene("TitleScreen");
            Do("run 1", "tap TapToStart", "run 8");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("Ace", Host.Program.Find("TopBar/Bar/PlayerName", true).GetComponent<Text>().text);
            // The avatar id must match in both PlayerData and the "avatar" PlayerPrefs key.
            Assert.Equal(1, PlayerData.Data.avatarId);
            Assert.Equal(1, PlayerPrefs.GetInt("avatar"));
        }

        [Fact]
        public void ASaveWhoseMenuTutorialIsNotDoneIsWipedAtTheNextStart()
        {
            PlayIntro();
            // Stops after the first tutorial step, so menuTutorialCompleted is never set for this
            // save.
            Do("tap LoadHangar", "run 1", "tap Workshop", "run 0.5");
            Engine.ApplicationPause(true);

            NewStart();
            SceneManager.LoadScene("TitleScreen");
            Do("run 1", "tap TapToStart", "run 8");
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
            // A workshopOpened value of 0 shows the earlier progress itself was wiped, not just
            // that the intro scene was chosen.
            Assert.Equal(0, PlayerData.Data.workshopOpened);
        }
    }
}
