/*
 * Faction picker that steps through the factions with wraparound, showing each one's name,
 * description, bonus text and sprite. On confirmation it stores the choice, logs an analytics
 * event, fades out and moves to the next screen. The current index is read from and written to
 * PlayerPrefs under "avatar", and is also copied into player data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ElsaFen.UI;
using ElsaFen.Localization;
using PlanetWars.Data;

namespace PlanetWars.GUI
{
    public class AvatarPanel : PrimePanel
    {
        [SerializeField]
        private Image avatarImage;
        [SerializeField]
        private Text avatarNameLabel;
        [SerializeField]
        private LocalizationText fractionDescription;
        [SerializeField]
        private LocalizationText bonusLabel;

        private int avatarID;

        private List<FractionData> fractions;

        private Vector2 fingerStartPos = Vector2.zero;
        private float fingerStartTime;
        private bool isSwipe;
        private float minSwipeDist = 50f;
        private float maxSwipeTime = 0.5f;

        protected override void Awake()
        {
            base.Awake();
            // The saved index is used as-is, so it must be below the number of factions.
            avatarID = PlayerPrefs.GetInt("avatar", 0);
            fractions = DataCenter.coreData.Get.fractions.fractions;
            ChangeAvatarName();
        }

        protected override void ShowContent()
        {
            base.ShowContent();
            Singleton<MainMenuRefsCenter>.Instance.movingCamera.InstantMoveCamera(panelType);
            
        }

        protected override void SetContent(bool active)
        {
            base.SetContent(active);
            // Camera rotation is turned off while the panel is open and back on when it closes.
            Singleton<MainMenuRefsCenter>.Instance.camRotate.enabled = !active;
        }

        public void ChangeAvatarName()
        {
            FractionData fraction = fractions[avatarID];
            avatarNameLabel.text = fraction.fractionName;
            fractionDescription.Key = fraction.fractionDescriptionKey;
            bonusLabel.Key = fraction.bonusTextKey;
            avatarImage.sprite = fraction.avatarSprite;
        }

        public void LoadHangar()
        {
            UnityEngine.Debug.Log("load");
            PlayerData.Data.tutorialCompleted = 1;
            PlayerData.Data.shouldOpenAvatarPanel = 0;
            // The index is written to both PlayerPrefs and player data; the flags above mean
            // confirming also sets tutorialCompleted and clears shouldOpenAvatarPanel.
            PlayerPrefs.SetInt("avatar", avatarID);
            PlayerData.Data.avatarId = avatarID;

            AnalyticsWrapper.LogEvent("factionSelected", new Dictionary<string, object> {
                {"faction", DataCenter.coreData.Get.fractions.fractions[avatarID].fractionName }
            });

            StartCoroutine(HangarScreeenDelay());
        }

        public IEnumerator HangarScreeenDelay()
        {
            // The fade panel appears first; after half a second of real time, unaffected by time
            // scale, the next screen opens.
            Singleton<MainMenuRefsCenter>.Instance.fadePanel.SetActive(true);
            Singleton<MainMenuRefsCenter>.Instance.fadeCanGroup.Refresh();
            yield return new WaitForSecondsRealtime(0.5f);

            if (PlayerData.Data.menuTutorialCompleted == 0)
            {
                Singleton<MainMenuRefsCenter>.Instance.menuTutorialManager.StartTutorial();
            }

            // If the top of the panel history is the shop, the switcher goes back; otherwise the
            // main panel is shown.
            if (PanelSwitcher.panelsHistory.Count > 0 && PanelSwitcher.panelsHistory.Peek() == PanelType.ShopPanel)
            {
                PanelSwitcher.Back();
            }
            else
            {
                PanelSwitcher.ShowPanel(PanelType.MainPanel, false);
            }
        }

        public void Next()
        {
            Switch(1);
        }

        public void Previous()
        {
            Switch(-1);
        }

        /// <summary>
        /// Wraps in both directions: with four factions, -1 becomes 3 and 4 becomes 0, and the new
        /// faction's texts and sprite are then redrawn.
        /// </summary>
        protected virtual void Switch(int value)
        {
            avatarID += value;
            if (avatarID < 0)
            {
                avatarID = fractions.Count - 1;
            }
            else if (avatarID > fractions.Count - 1)
            {
                avatarID = 0;
            }
            ChangeAvatarName();
        }
    }
}
