using System.Collections.Generic;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    /// <summary>
    /// One SkinButton a skin of the ship shown in the workshop, in one toggle group; filled again
    /// for each ship selected.
    /// </summary>
    public class SkinsList : MonoBehaviour
    {
        [SerializeField]
        private SkinButton skinButtonPrefab;
        [SerializeField]
        private ToggleGroup toggleGroup;

        void OnEnable()
        {
            WorkshopPanel.OnNewShipSelected += Fill;
            if (WorkshopPanel.selectedShip)
                Fill(WorkshopPanel.selectedShip);
        }

        void OnDisable()
        {
            WorkshopPanel.OnNewShipSelected -= Fill;
        }

        void Fill(PlayerShip ship)
        {
            foreach (Transform button in transform)
            {
                button.gameObject.SetActive(false);
                Destroy(button.gameObject);
            }
            List<Skin> skins = WorkshopPanel.currentShipData.skins;
            for (int i = 0; i < skins.Count; i++)
                Instantiate(skinButtonPrefab, transform).Setup(i, skins[i], toggleGroup);
        }
    }
}
