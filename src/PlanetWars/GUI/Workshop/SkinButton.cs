/*
 * Toggle for one ship skin in the workshop. Setup stores the skin id and icon, joins the toggle
 * group and turns the toggle on if it is the selected ship's saved skin. Any change of the toggle
 * applies that skin to the selected ship and refreshes the current panel.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetWars.Data;
using PlanetWars.Player;
using PlanetWars.MenuTutorial;
using ElsaFen.UI;

namespace PlanetWars.GUI.Workshop
{
    public class SkinButton : MonoBehaviour
    {
        public Image icon;
        public Toggle toggle;
        private int id;

        void Start()
        {
            // While the menu tutorial is active the skin cannot be changed.
            toggle.interactable = !MenuTutorialManager.IsTutorialActive;
            toggle.onValueChanged.AddListener(HandleToggleValueChange);
        }

        void OnDestroy()
        {
            toggle.onValueChanged.RemoveListener(HandleToggleValueChange);
        }

        /// <summary>
        /// Runs on every value change, whether the toggle turns on or off; value is not read.
        /// </summary>
        void HandleToggleValueChange(bool value)
        {
            SkinController skinController = WorkshopPanel.selectedShip.GetPlayerBehaviour<SkinController>();
            skinController.SetSkin(id);
            // Records the last chosen skin id on WorkshopPanel as well as applying it to the ship.
            WorkshopPanel.lastSkinId = id;
            PanelSwitcher.currentPanel.UpdateContent();
        }

        public void Locked()
        {
        }

        public void Setup(int id, Skin skin, ToggleGroup toggleGroup)
        {
            this.id = id;
            icon.sprite = skin.icon;
            toggle.group = toggleGroup;

            MarkAsSelected(id);
        }

        void MarkAsSelected(int id)
        {
            // Only turns the toggle on; a non-matching id leaves its state as it is.
            if (WorkshopPanel.selectedShip.Data.skinIndex == id)
            {
                toggle.isOn = true;
            }
        }
    }
}
