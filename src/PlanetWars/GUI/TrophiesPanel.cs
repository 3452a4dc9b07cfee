/*
 * Shows one trophy at a time and steps through them in a loop. Each step activates the matching
 * sub menu and moves the trophies camera anchor to the matching camera holder. It also points the
 * name and description texts at that trophy's localization keys. Start shows index 0, which
 * matches trophyIndex's starting value of 0. ChangeTrophy moves the index forward or back before
 * repeating the same four updates and re-showing the panel through PanelSwitcher.
 * TrophiesSubMenus, trophiesCameraHolders and TrophiesList must each hold at least trophyIndexMax
 * entries, since the index ranges over 0 to trophyIndexMax - 1.
 */
using ElsaFen.Localization;
using ElsaFen.UI;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.GUI
{
    public class TrophiesPanel : PrimePanel
    {

        public LocalizationText TrophyNameText;
        public LocalizationText TrophyDescText;

        /// <summary>
        /// Holds the direction of the last step: true for next, false for previous.
        /// </summary>
        bool nextTrophy;

        int trophyIndex;
        /// <summary>
        /// Number of trophies in the cycle. The index wraps to 0 after trophyIndexMax - 1.
        /// </summary>
        public int trophyIndexMax = 6;

        public List<GameObject> TrophiesSubMenus = new List<GameObject>();

        protected void Start()
        {
            DeactivateSubPanels();
            TrophiesSubMenus[0].SetActive(true);
            Singleton<MainMenuRefsCenter>.Instance.trophiesPosition.transform.position = Singleton<MainMenuRefsCenter>.Instance.trophiesCameraHolders[0].transform.position;
            Singleton<MainMenuRefsCenter>.Instance.trophiesPosition.transform.rotation = Singleton<MainMenuRefsCenter>.Instance.trophiesCameraHolders[0].transform.rotation;
            TrophyNameText.Key = DataCenter.trophiesDatabase.Get.TrophiesList[0].missionTitleLocalizationKey;
            TrophyDescText.Key = DataCenter.trophiesDatabase.Get.TrophiesList[0].missionDescLocalizationKey;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void SetContent(bool active)
        {
            base.SetContent(active);

        }

        protected override void ShowContent()
        {
            base.ShowContent();

            // UpdateContent runs after the base class has shown the content.
            UpdateContent();

        }

        protected override void HideContent()
        {
            base.HideContent();
        }

        public void NextTrophy()
        {
            nextTrophy = true;
            ChangeTrophy(nextTrophy);
        }

        public void PrevTrophy()
        {
            nextTrophy = false;
            ChangeTrophy(nextTrophy);
        }

        /// <summary>
        /// The index wraps both ways. With trophyIndexMax 6, next from 5 gives 0 and previous from
        /// 0 gives 5; otherwise it moves by one.
        /// </summary>
        public void ChangeTrophy(bool nextTrophy)
        {
            if (nextTrophy == true)
            {
                if (trophyIndex == trophyIndexMax - 1)
                {
                    trophyIndex = 0;
                }
                else
                {
                    trophyIndex++;
                }
            }
            else
            {
                if (trophyIndex == 0)
                {
                    trophyIndex = trophyIndexMax - 1;
                }
                else
                {
                    trophyIndex--;
                }
            }

            // All sub menus are turned off first, so only the one at trophyIndex stays active.
            DeactivateSubPanels();
            TrophiesSubMenus[trophyIndex].SetActive(true);
            Singleton<MainMenuRefsCenter>.Instance.trophiesPosition.transform.position = Singleton<MainMenuRefsCenter>.Instance.trophiesCameraHolders[trophyIndex].transform.position;
            Singleton<MainMenuRefsCenter>.Instance.trophiesPosition.transform.rotation = Singleton<MainMenuRefsCenter>.Instance.trophiesCameraHolders[trophyIndex].transform.rotation;
            TrophyNameText.Key = DataCenter.trophiesDatabase.Get.TrophiesList[trophyIndex].missionTitleLocalizationKey;
            TrophyDescText.Key = DataCenter.trophiesDatabase.Get.TrophiesList[trophyIndex].missionDescLocalizationKey;

            // Shows the trophies panel again after the content has changed.
            PanelSwitcher.ShowPanel(PanelType.TrophiesPanel, true);
        }

        public void DeactivateSubPanels()
        {
            for (int i = 0; i < TrophiesSubMenus.Count; i++)
            {
                TrophiesSubMenus[i].SetActive(false);
            }
        }


    }
}
