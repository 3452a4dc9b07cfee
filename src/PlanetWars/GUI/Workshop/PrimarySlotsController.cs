/*
 * Supplies a weapons tab with the primary weapons from the weapons database and the player's saved
 * primary slots. AvailableWeapons builds a new filtered list on every read.
 */
using System.Collections.Generic;
using System.Linq;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

namespace PlanetWars.GUI.Workshop
{
    public class PrimarySlotsController : WeaponSlotsController
    {

        public override List<WeaponInfo> AvailableWeapons
        {
            get { return DataCenter.weaponsDatabase.Get.weapons.Where(x => x.WeaponScript.equipmentType == EquipmentType.PRIMARY_WEAPON).ToList(); }
        }

        public override List<WeaponType> SavedSlots
        {
            get
            {
                return PlayerData.Data.primaryWeapons;
            }
        }
    }
}
