/*
 * Asset storing the trophy list in a private serialized field, so it can be edited in the
 * Inspector but code reads it only through TrophiesList.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "TROPHIES_DATABASE", menuName = "More/Trophies Database", order = 1)]
	public class TrophiesDatabase : AdvScriptableObject
	{
		#region Fields
			/// <summary>
			/// Needed so Unity saves the private list with the asset.
			/// </summary>
			[SerializeField]
			private List<TrophyCore> trophiesList;
		#endregion Fields

		#region Properties
			public List<TrophyCore> TrophiesList { get { return trophiesList; } }
		#endregion Properties

		#region Constructors
			public TrophiesDatabase(List<TrophyCore> trophiesList)
			{
				this.trophiesList = trophiesList;
			}
		#endregion Constructors
	}
}
