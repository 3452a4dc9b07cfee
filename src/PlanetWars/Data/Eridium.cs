/*
 * Consumable shop item that credits value eridium to the player after the base purchase has
 * charged its price.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "ERIDIUM", menuName = "Shop/Consumable/Eridium")]
    public class Eridium : ConsumableItem {

    public int value;

	public Eridium ()
	{
	}

	public override void Buy (BuyType buyType)
{
        base.Buy (buyType);
		PlayerData.AddEridium(value);
	}
	}
}
