/*
 * Supplies a weapons tab with the secondary weapons from the weapons database and the player's
 * saved secondary slots. TabsController checks for this type to mark the secondary tab as clicked.
 */
using System.Collections.Generic;
using System.Linq;
using PlanetWars.Data;

namespace PlanetWars.GUI.Workshop
{
    public class SpecialSlotsController : WeaponSlotsController
    {
        public override List<WeaponInfo> AvailableWeapons
        {
            get { return DataCenter.weaponsDatabase.Get.weapons.Where(x => x.WeaponScript.equipmentType == EquipmentType.SECONDARY_WEAPON).ToList(); }
        }

        public override List<WeaponType> SavedSlots
        {
            get
            {
                return PlayerData.Data.secondaryWeapons;
            }
        }
    }
}
