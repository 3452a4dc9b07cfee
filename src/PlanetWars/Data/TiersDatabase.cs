/*
 * Asset listing enemy tiers and building tiers, marked to run in edit mode and created from the
 * More menu.
 */
using System.Collections.Generic;
using UnityEngine;

using PlanetWars.Data.Serialization;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "TIERS_DATABASE", menuName = "More/Tiers Database", order = 2)]
	[ExecuteInEditMode]
	public class TiersDatabase : AdvScriptableObject
	{
		public List<EnemyTier> enemiesTiers;

		public List<BuildingTier> buildingTiers;
	}
}
