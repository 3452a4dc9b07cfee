/*
 * Main menu panel: each show counts a menu opening and, once a first ship is bought, spawns the
 * player's ship a single time. Start hooks the static scene-loaded event so that arriving from the
 * title screen after the menu tutorial can open the daily rewards popup and update a trophy;
 * OnDestroy unhooks it. Button handlers open achievements, ad reward and news popups, and
 * SetContent ties the ship and camera rotation to the panel's visibility.
 */
using PlanetWars;
using PlanetWars.LoadingScreen;
using PlanetWars.GUI.TrophySystem;
using ElsaFen.UI;
using UnityEngine;
using ElsaFen.Popups;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace PlanetWars.GUI
{
    public class MainPanel : PrimePanel
    {
        bool firstTime = true;

        protected override void ShowContent()
        {
            base.ShowContent();

            PlayerData.Data.menuOpened++;

            // firstTime stays true until a ship is bought, so the ship spawns once per panel, not
            // on every show. The ship is the saved one, or the next available after it, as
            // WorkshopPanel.Awake picks it.
            if (firstTime && PlayerData.Data.firstShipBought == 1)
            {
                WorkshopPanel.shipIndex = PlayerPrefs.GetInt("CurrentShipId", 0);
                var ships = DataCenter.shipsDatabase.Get.ships;
                // Ships with an empty shopId count as owned and stop the search. The index wraps
                // by modulo: with 5 ships, starting at 3 with 3 and 4 unowned, it goes 4, then 0.
                while (ships[WorkshopPanel.shipIndex].shopId != string.Empty && !PlayerData.HasNonConsumableItem(ships[WorkshopPanel.shipIndex].shopId))
                    WorkshopPanel.shipIndex = (WorkshopPanel.shipIndex + 1) % ships.Count;
                WorkshopPanel.SpawnShip();
                firstTime = false;
            }
        }

        void Start()
        {
            LoadingScreen.LoadingScreen.OnSceneLoaded += ProcessDailyRewardsPopup;
        }

        void OnDestroy()
        {
            // The event is static, so without this it would keep calling a destroyed panel.
            LoadingScreen.LoadingScreen.OnSceneLoaded -= ProcessDailyRewardsPopup;
        }

        void ProcessDailyRewardsPopup()
        {
            if (PlayerData.Data.menuTutorialCompleted == 1)
            {
                // An empty string means no reward time is stored yet, so the popup is due.
                if (PlayerData.Data.nextDailyRewardTime == string.Empty ||
                    DateTime.Parse(PlayerData.Data.nextDailyRewardTime) < DateTime.Now)
                {
                    if(LoadingScreen.LoadingScreen.lastLevel == "TitleScreen")
                        PopupsManager.dailyRewardsPopup.Get.Setup();
                }
            }

            // Runs regardless of the reward time, on every arrival from the title screen.
            if(PlayerData.Data.menuTutorialCompleted == 1 && LoadingScreen.LoadingScreen.lastLevel == "TitleScreen")
            {
                TrophiesController.OnTrophyUpdate(TrophiesNames.CodziennaRutyna);
            }
        }

        public void ShowAchievementsButton()
        {
            GameServicesWrapper.ShowAchievements(this);
        }

        public void ShowAd()
        {
            PopupsManager.adRewardPopup.Get.Setup();
        }

        public void ShowNews()
        {
            PopupsManager.updatePopup.Get.Setup();
        }

        protected override void SetContent(bool active)
        {
            base.SetContent(active);

            MainMenuRefsCenter.Instance.shipRoot.SetActive(active);
            MainMenuRefsCenter.Instance.camRotate.enabled = active;
        }
    }
}
