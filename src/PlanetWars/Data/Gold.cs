/*
 * Consumable shop item that adds value gold to the player after the base purchase has charged its
 * price.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "GOLD", menuName = "Shop/Consumable/Gold")]
    public class Gold : ConsumableItem {
	public int value;

	public Gold ()
	{
	}

		public override void Buy(BuyType buyType)
		{
			base.Buy(buyType);
			PlayerData.AddGold(value);
		}

	}
}
