/*
 * Timed boost asset whose purchase and availability logic comes entirely from ExpiringItem.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "GOLDBOOST", menuName = "Shop/Boosts/Gold Boost")]
    public class GoldBoost : ExpiringItem {
	public GoldBoost ()
	{
	}

	}
}
