/*
 * Asset created from the More menu that holds the list of ship descriptions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "ShipsDatabase", menuName = "More/Ships Database", order = 3)]
	public class ShipsDatabase : AdvScriptableObject
	{
		public List<ShipDescription> ships;
	}
}
