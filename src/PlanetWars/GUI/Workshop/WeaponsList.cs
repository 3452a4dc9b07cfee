/*
 * Fills the workshop selection list with one WeaponButton per weapon and selects the item at the
 * base list's itemId.
 */
using System.Collections.Generic;
using PlanetWars.Data;
using PlanetWars.GUI.SelectionList;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    public class WeaponsList : SelectionList.SelectionList
    {
        //Workshop
        public WeaponsPanel weaponsPanel;
        [SerializeField]
        private GameObject weaponRoot;

        GameObject weaponModel;


        protected override void OnDisable()
        {
            base.OnDisable();
            // Removes the spawned weapon model whenever the list is disabled.
            Destroy(weaponModel);
        }


        public void SpawnItems(List<WeaponInfo> weapons)
        {
            // The base creates one item per weapon. Each item is then cast to WeaponButton, so the
            // item prefab must be one.
            base.SpawnItems(weapons.Count);

            for (int i = 0; i < items.Count; i++)
            {
                WeaponButton weaponButton = (WeaponButton)items[i];
                weaponButton.Init(this, weapons[i]);
            }

            // Needs items to contain index itemId, which is not the case for an empty weapon list.
            OnSelectedItemChanged(items[itemId]);
        }

        protected override void HandleNewWeaponSelection(SelectionItem item)
        {
            base.HandleNewWeaponSelection(item);
        }
    }
}
