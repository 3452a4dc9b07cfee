/*
 * Non-consumable asset; NonConsumableItem records it as owned and reports it unavailable once
 * bought.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "REMOVEADS", menuName = "Shop/Nonconsumable/Remove Ads")]
    public class RemoveAds : NonConsumableItem {
	public RemoveAds ()
	{
	}


	}
}
