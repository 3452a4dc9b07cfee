/*
 * Asset pairing one set of ship statistic multipliers with a set of maximum values.
 */
using UnityEngine;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "StatisticsMultipliers", menuName = "More/Statistics Multipliers", order = 2)]
	public class StatisticsMultipliers : ScriptableObject
	{
		public ShipStatistics multipliers;
		public ShipStatistics maxValues;
	}
}
