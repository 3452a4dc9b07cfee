/*
 * Non-consumable bundle. After recording and charging itself, it grants each listed item that is
 * still available with BuyType.FREE, so items already owned or otherwise unavailable are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "PACKAGE", menuName = "Shop/Nonconsumable/Package")]
	public class Package : NonConsumableItem
	{

		public List<ShopItem> toUnlock;
		public Package ()
		{
		}

		public override void Buy (BuyType buyType)
		{
			base.Buy (buyType);
			foreach (ShopItem item in toUnlock)
			{
				if (item.IsAvailableToBuy ())
				{
					item.Buy (BuyType.FREE);
				}
			}
		}
	}
}
