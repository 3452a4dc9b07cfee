/*
 * Main menu top bar: shows the player name and level together with the experience gained within
 * that level. On each panel switch it shows the back button and left bar everywhere except
 * MainPanel. Clicking the player name opens the statistics panel only once the menu tutorial is
 * completed.
 */
using ElsaFen.UI;
using UnityEngine;
using UnityEngine.UI;
using ElsaFen.Localization;
using PlanetWars.Data;

namespace PlanetWars.GUI
{

    public class MainTopBar : CommonContent
    {
        [SerializeField] Text playerNameLabel;
        [SerializeField] LocalizationText levelPDLabel;
        [SerializeField] Button backButton;
        [SerializeField] Animator leftBarAnimator;

        protected override void ShowContent()
        {
            base.ShowContent();
            playerNameLabel.text = PlayerData.Data.playerName;
            // The second value is experience above the previous level's threshold. Example: 1200
            // experience at level 5, with 1000 needed for level 4, shows 200.
            levelPDLabel.FillText(PlayerData.Level, PlayerData.Data.experiencePoints - DataCenter.playerLevels.Get.GetNeededExpForLevel(PlayerData.Level-1));

            Debug.Log("backButton  interactable = " + backButton.interactable);
        }

        protected override void HideContent()
        {
            base.HideContent();
        }

        protected override void HandlePanelChange(PrimePanel panel)
        {
            base.HandlePanelChange(panel);
            // The same flag drives both the back button and the animator's "Show" parameter, so
            // they appear and hide together.
            var show = panel.panelType != ElsaFen.UI.PanelType.MainPanel;
            backButton.gameObject.SetActive(show);
            leftBarAnimator.SetBool("Show", show);
        }

        public void OnPlayerNameClick()
        {
            if (PlayerData.Data.menuTutorialCompleted == 1)
                PanelSwitcher.ShowPanel(PanelType.StatisticsPanel, true);
        }
    }
}
