/*
 * Workshop weapons screen that ties the tab row to the weapons list. Awake subscribes to
 * OnTabSelected before any tab can be chosen. ShowContent marks the screen as opened, selects the
 * default tab and turns on the ship root. The default tab is routed through HandleOnTabSelected,
 * which refills the list with that tab's weapons. HideContent turns the ship root off again.
 */
using UnityEngine;
using ElsaFen.UI;
using PlanetWars.GUI.TabController;
using PlanetWars.GUI.Workshop;
using PlanetWars.Player;

namespace PlanetWars.GUI.Workshop
{
    public class WeaponsPanel : PrimePanel
    {
        [SerializeField]
        private WeaponsList weaponsList;
        [SerializeField]
        private TabsController tabsController;

        protected override void Awake()
        {
            base.Awake();
            tabsController.OnTabSelected += HandleOnTabSelected;
        }

        void OnDestroy()
        {
            tabsController.OnTabSelected -= HandleOnTabSelected;
        }

        void HandleOnTabSelected(WeaponSlotsController weaponSlotsController)
        {
            // Each tab change rebuilds the list from the chosen controller's available weapons.
            weaponsList.SpawnItems(weaponSlotsController.AvailableWeapons);
        }

        protected override void ShowContent()
        {
            PlayerData.Data.weaponsOpened = 1;
            tabsController.SelectDefaultTab();

            Singleton<MainMenuRefsCenter>.Instance.shipRoot.SetActive(true);

            base.ShowContent();
        }

        protected override void HideContent()
        {
            Singleton<MainMenuRefsCenter>.Instance.shipRoot.SetActive(false);
            base.HideContent();
        }
    }
}
