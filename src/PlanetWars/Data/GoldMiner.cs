/*
 * Non-consumable asset; NonConsumableItem records it as owned and reports it unavailable
 * afterwards.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "GOLDMINER", menuName = "Shop/Nonconsumable/Gold Miner")]
    public class GoldMiner : NonConsumableItem {

	public GoldMiner ()
	{
	}


	}
}
