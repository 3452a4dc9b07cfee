/*
 * Consumable asset that adds basePrice and multiplier fields, with multiplier defaulting to 1, and
 * leaves the inherited purchase behaviour unchanged.
 */
using UnityEngine;
using PlanetWars.Data;
using PlanetWars.GameCore.Energy;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "WEAPONSLOT", menuName = "Shop/Consumable/Weapon Slot")]
    public class WeaponSlot : ConsumableItem
    {
        public float basePrice;
        public float multiplier = 1;

        public WeaponSlot()
        {
        }
    }
}
