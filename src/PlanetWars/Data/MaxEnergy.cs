/*
 * Consumable item that raises the player's extra energy capacity by 5 on each purchase, after the
 * price is charged, so three purchases add 15.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "MAXENERGY", menuName = "Shop/Consumable/Max Energy")]
	public class MaxEnergy : ConsumableItem
	{
		public MaxEnergy ()
		{
		}

		public override void Buy(BuyType buyType)
		{
base.Buy (buyType);
			PlayerData.Data.aditionalEnergyCapacity += 5;
		}

		public override bool IsAvailableToBuy()
		{
			return base.IsAvailableToBuy ();
		}
	}
}
