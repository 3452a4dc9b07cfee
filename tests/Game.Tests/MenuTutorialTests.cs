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

        static void PlayTheTutorial(string faction)
        {
            PlayIntro();
            Do(faction, "tap LoadHangar", "run 1");
            for (int step = 0; step < Steps.Length; step++)
            {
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
            Assert.Equal(new[] { "x5", "laser" }, PlayerData.Data.ownedItems);
            Do("run 5");
            Assert.Equal("Deris_tutorial", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AfterTheTutorialASecondStartGoesStraightToTheMainMenuWithTheNameAndFactionKept()
        {
            PlayTheTutorial("tap Next");
            // A new player has no way to a name before the tutorial ends (only the shop's change-name item).
            PlayerData.Data.playerName = "Ace";
            Do("run 5");
            Engine.ApplicationPause(true);

            NewStart();
            SceneManager.LoadScene("TitleScreen");
            Do("run 1", "tap TapToStart", "run 8");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("Ace", Host.Program.Find("TopBar/Bar/PlayerName", true).GetComponent<Text>().text);
            Assert.Equal(1, PlayerData.Data.avatarId);
            Assert.Equal(1, PlayerPrefs.GetInt("avatar"));
        }

        [Fact]
        public void ASaveWhoseMenuTutorialIsNotDoneIsWipedAtTheNextStart()
        {
            PlayIntro();
            Do("tap LoadHangar", "run 1", "tap Workshop", "run 0.5");
            Engine.ApplicationPause(true);

            NewStart();
            SceneManager.LoadScene("TitleScreen");
            Do("run 1", "tap TapToStart", "run 8");
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
            Assert.Equal(0, PlayerData.Data.workshopOpened);
        }
    }
}
