/*
 * Plain holder, not a Unity object, grouping four ShipStatistics sets (start, max, level and max
 * slider value), which the constructor stores as given.
 */
using UnityEngine;
using UnityEngine.UI;

using PlanetWars.Data;

namespace PlanetWars.GUI.Workshop
{
	public class ShipStatisticsData
	{
		public ShipStatistics startValue;
		public ShipStatistics maxValue;
		public ShipStatistics level;
		public ShipStatistics maxSliderValue;

		public ShipStatisticsData(ShipStatistics startValue, ShipStatistics maxValue, ShipStatistics level, ShipStatistics maxSliderValue)
		{
			this.startValue = startValue;
			this.maxValue = maxValue;
			this.level = level;
			this.maxSliderValue = maxSliderValue;
		}
	}
}
