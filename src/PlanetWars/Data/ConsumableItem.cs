/*
 * Base for repeatable purchases. It adds nothing to ShopItem, so consumables stay buyable and this
 * class does not record them as owned.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	public class ConsumableItem : ShopItem
	{

		public ConsumableItem ()
		{
		}

		public override void Buy (BuyType buyType)
		{
			base.Buy (buyType);
		}

		public override bool IsAvailableToBuy ()
		{
			return base.IsAvailableToBuy ();
		}
	}
}
