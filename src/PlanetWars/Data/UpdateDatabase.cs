/*
 * Asset listing update announcements, each with title and description keys, a date string and an
 * image. Entries live in a private serialized list that code reads through UpdateEntries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "UPDATE_DATABASE", menuName = "More/Update Database", order = 2)]
	public class UpdateDatabase : AdvScriptableObject
	{
		#region Fields
			[SerializeField]
			private List<UpdateEntry> updateEntries;
		#endregion Fields

		#region Properties
			public List<UpdateEntry> UpdateEntries { get { return updateEntries; } }
		#endregion Properties

		#region Constructors
			public UpdateDatabase(List<UpdateEntry> updateEntries)
			{
				this.updateEntries = updateEntries;
			}
		#endregion Constructors
	}

	[Serializable]
	public class UpdateEntry
	{
		public string titleKey;
		public string date;
		public string descriptionKey;
		[Header("Update image (1000x300, PNG)")]
		public Sprite image;
	}
}
