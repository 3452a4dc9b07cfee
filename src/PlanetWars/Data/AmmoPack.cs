/*
 * Shop asset that, once ShopItem.Buy has charged for it, adds count rounds to the stock of the
 * weapon whose weaponID equals weapon in the weapons database.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "AMMOPACK", menuName = "Shop/Consumable/Ammo Pack")]
    public class AmmoPack : ConsumableItem
    {
        public WeaponType weapon;
        public int count;
		public int discount;

		public AmmoPack ()
		{
		}

		public override void Buy(BuyType buyType)
        {
            base.Buy(buyType);
            WeaponInfo info = DataCenter.weaponsDatabase.Get.weapons.Find(x => x.weaponID == weapon);
            info.WeaponScript.Data.ammoCount += count;
        }
    }
}
