/*
 * Timed boost asset whose purchase, expiry and availability logic all come from ExpiringItem.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "ENERGYBOOST", menuName = "Shop/Boosts/Energy Boost")]
    public class EnergyBoost : ExpiringItem {
	public EnergyBoost ()
	{
	}

	}
}
