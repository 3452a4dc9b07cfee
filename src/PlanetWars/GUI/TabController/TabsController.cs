/*
 * Highlights the clicked tab button and passes that tab's weapon slot controller to whoever
 * listens on OnTabSelected. Start binds each button to OnTabClicked with its own Tab.
 * SelectDefaultTab sends the first tab down the same path, and OnDestroy clears every button's
 * click listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.TabController
{
    public class TabsController : MonoBehaviour
    {
        [Serializable]
        public class Tab
        {
            public Button tabButton;
            public Workshop.WeaponSlotsController weaponSlotsController;
        }

        [SerializeField]
        private List<Tab> tabs;

        public Action<PlanetWars.GUI.Workshop.WeaponSlotsController> OnTabSelected;

        void Start()
        {
            // The lambda captures its own element x, so a click on a button passes the Tab that
            // owns that button.
            tabs.ForEach(x => x.tabButton.onClick.AddListener(() => OnTabClicked(x)));
        }

        public void SelectDefaultTab()
        {
            // Needs at least one entry in tabs, or indexing 0 throws.
            OnTabClicked(tabs[0]);
        }

        void OnDestroy()
        {
            tabs.ForEach(x => x.tabButton.onClick.RemoveAllListeners());
        }

        void OnTabClicked(Tab tab)
        {
            foreach (var t in tabs)
            {
                // Each click repaints every button: only the tab equal to the clicked one gets the
                // first color, and all others get the second. A null tab leaves every button in
                // the second color.
                t.tabButton.image.color = (t == tab) ? new Color(59f / 255f, 160f / 255f, 244f / 255f, 0.7529412f) : new Color(36f / 255f, 58f / 255f, 83f / 255f, 0.827451f);
            }

            if (tab == null) return;
            // Selecting a special slots tab records in player data that the secondary tab was
            // clicked.
            if (tab.weaponSlotsController is PlanetWars.GUI.Workshop.SpecialSlotsController)
                PlayerData.Data.secondaryTabsClicked = 1;

            if (OnTabSelected != null && tab.weaponSlotsController != null)
                OnTabSelected(tab.weaponSlotsController);
        }
    }
}
