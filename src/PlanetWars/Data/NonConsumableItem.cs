/*
 * One-time purchase: Buy adds productId to ownedItems before charging, and IsAvailableToBuy turns
 * false once PlayerData reports the item as owned.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	public class NonConsumableItem : ShopItem
	{
		public NonConsumableItem ()
		{
		}

		public override void Buy(BuyType buyType)
		{
			PlayerData.Data.ownedItems.Add(productId);
			base.Buy(buyType);
		}

		public override bool IsAvailableToBuy()
		{
			return !PlayerData.HasNonConsumableItem(productId);
		}
	}
}
