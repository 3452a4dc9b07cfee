/*
 * Non-consumable asset; NonConsumableItem records it as owned and reports it unavailable
 * afterwards.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "WEAPON", menuName = "Shop/Nonconsumable/Weapon")]
    public class WeaponItem : NonConsumableItem {
	public WeaponItem ()
	{
	}
	}
}
