/*
 * Walks the first-run flow and basic menu behaviour through the test engine: the intro's typed
 * text and frames, the faction choice and how it is saved, the menu tutorial's button locking, the
 * control mode picker, panel navigation with the top bar, and the name panel bought in the shop.
 * Tests start from StartGame, whose flag picks the intro or the main panel, or from PlayIntro,
 * which leads to the faction choice.
 */
using ElsaFen.UI;
using PlanetWars.MenuTutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : EngineTest
    {
        [Fact]
        public void IntroTapsCompleteTheTextThenGoFrameByFrameToTheFactionChoice()
        {
            StartGame(true);
            Assert.Equal(PanelType.IntroPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("The outer colonies have gone silent.", TextOf("IntroPlayer/Text"));
            // The tap moves on to the next line, which types out over time. After 0.3 seconds only
            // its start shows, and another tap fills the whole line.
            Do("tap IntroPlayer", "run 0.3");
            Assert.Equal("Ra", TextOf("IntroPlayer/Text").Substring(0, 2));
            Assert.NotEqual("Raiders strike planet after planet.", TextOf("IntroPlayer/Text"));
            Do("tap IntroPlayer");
            Assert.Equal("Raiders strike planet after planet.", TextOf("IntroPlayer/Text"));
            // Three seconds after the next tap the intro is still running. One more tap and a
            // second reach the faction panel.
            Do("tap IntroPlayer", "run 3");
            Assert.Equal(PanelType.IntroPanel, PanelSwitcher.currentPanel.panelType);
            Do("tap IntroPlayer", "run 1");
            Assert.Equal(PanelType.FractionPanel, PanelSwitcher.currentPanel.panelType);
        }

        [Fact]
        public void FactionChoiceIsShownSavedAndStartsTheMenuTutorial()
        {
            PlayIntro();
            // Previous from the initial choice shows Nomads, and two Next taps reach Syndicate.
            Do("tap Previous");
            Assert.Equal("Nomads", TextOf("Content/Name"));
            Assert.Equal("+5% speed", TextOf("Content/Bonus"));
            Do("tap Next", "tap Next");
            Assert.Equal("Syndicate", TextOf("Content/Name"));
            Assert.Equal("The Syndicate pays well for every job.", TextOf("Content/Description"));

            // Choosing saves avatar id 1 both in PlayerData and in PlayerPrefs. It marks the
            // tutorial done and opens the menu tutorial on the main panel.
            Do("tap LoadHangar", "run 1");
            Assert.Equal(1, PlayerData.Data.avatarId);
            Assert.Equal(1, PlayerPrefs.GetInt("avatar"));
            Assert.Equal(1, PlayerData.Data.tutorialCompleted);
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
            Assert.True(MenuTutorialManager.IsTutorialActive);
            Assert.Equal("Open the workshop.", TextOf("MenuTutorial_DialogPanel/Text"));
        }

        [Fact]
        public void MenuTutorialLetsOnlyTheCurrentStepsButtonsBePressed()
        {
            PlayIntro();
            Do("tap LoadHangar", "run 1");
            // During the menu tutorial Settings is disabled, and tapping it leaves the main panel
            // open. Only Workshop, the current step, is enabled.
            Assert.False(Interactable("Content/Settings"));
            Do("tap Settings", "run 1");
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
            Assert.True(Interactable("Content/Workshop"));
        }

        [Fact]
        public void ControlModeChosenInTheSettingsIsSavedAndAcceptClosesThePanel()
        {
            StartGame(false);
            // Accept stays disabled until a mode is picked, and the picked mode's button disables
            // itself.
            Do("tap Settings", "run 0.5", "tap ControlMode", "run 1.5");
            Assert.False(Interactable("Waiter/Accept"));
            Do("tap Joystick");
            Assert.False(Interactable("Waiter/Joystick"));
            Do("tap Accept");
            Assert.Equal(1, PlayerData.Data.inputMode);
            Assert.False(Shown("Waiter/Accept"));
            // Reopening the picker and choosing Gyro stores mode 0.
            Do("tap Content/Back", "run 0.5", "tap ControlMode", "run 1.5", "tap Gyro", "tap Accept");
            Assert.Equal(0, PlayerData.Data.inputMode);
        }

        [Fact]
        public void PanelsOpenAndGoBackWithTheTopBarFollowing()
        {
            StartGame(false);
            PlayerData.Data.playerName = "Ace";
            Do("tap Settings", "run 0.5", "tap ControlMode", "run 0.5");
            // The control mode panel hides the top bar. Going back to settings shows it again with
            // the player name, and the left bar's Show flag is set.
            Assert.False(Host.Program.Find("TopBar/Bar", false).activeSelf);
            Do("tap Content/Back", "run 0.5");
            Assert.Equal(PanelType.SettingsPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal("Ace", TextOf("TopBar/Bar/PlayerName"));
            Assert.True(Host.Program.Find("TopBar/LeftBar", false).GetComponent<Animator>().GetBool("Show"));
            Do("tap Play");
            Assert.Equal(PanelType.SettingsPanel, PanelSwitcher.currentPanel.panelType);
            Do("tap TopBar/Bar/Back", "run 0.5");
            Assert.Equal(PanelType.MainPanel, PanelSwitcher.currentPanel.panelType);
            // On the main panel the Back button is hidden and the left bar's Show flag is cleared.
            Assert.False(Host.Program.Find("TopBar/Bar/Back", false).activeSelf);
            Assert.False(Host.Program.Find("TopBar/LeftBar", false).GetComponent<Animator>().GetBool("Show"));
        }

        [Fact]
        public void PlayerNameIsAppliedOnlyWithAnAllowedLength()
        {
            StartGame(false);
            PlayerData.Data.eridium = 30;
            Do("tap Shop", "run 1", "tap Tabs/UTILITIES", "run 0.2");
            // Finds the Change name item's row. Rows count from 1, for both TextOf and the buy
            // command.
            int row = 1;
            while (TextOf("ShopItem(Clone)/Name", row) != "Change name")
                row++;
            Do("tap BuyEridium " + row, "run 0.2", "tap Confirm", "run 0.5");
            Assert.Equal(PanelType.InputPlayerNamePanel, PanelSwitcher.currentPanel.panelType);
            // A two-letter name leaves Apply disabled, while an eight-letter name enables it.
            // Applying spends all 30 eridium and returns to the shop.
            Do("run 0.5", "type Content/Name Al");
            Assert.False(Interactable("Content/Apply"));
            Do("type Content/Name Maverick");
            Assert.True(Interactable("Content/Apply"));
            Do("tap Apply", "run 0.5");
            Assert.Equal("Maverick", PlayerData.Data.playerName);
            Assert.Equal(0, PlayerData.Data.shouldOpenNamePanel);
            Assert.Equal(PanelType.ShopPanel, PanelSwitcher.currentPanel.panelType);
            Assert.Equal(0, PlayerData.Data.eridium);
        }
    }
}
