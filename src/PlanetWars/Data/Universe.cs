/*
 * Universe asset holding the ordered planet list, plus static helpers that step mission progress.
 * GetNextMissionIndex reads the current planet and mission from RefsCenter and returns the next
 * pair as {planet, mission}. When the current planet's missions run out, it moves to mission 0 of
 * the following planet, and it returns null at the last planet or when there is no current planet.
 * UnlockNextMission uses that result to unlock a mission or set gameOver, and SetupNextMission
 * uses it to move RefsCenter forward.
 */
using System.Collections.Generic;
using UnityEngine;

using PlanetWars.Data.Storage;

namespace PlanetWars.Data
{
	[CreateAssetMenuAttribute(fileName = "UNIVERSE", menuName = "More/Universe", order = 2)]
	public class Universe : AdvScriptableObject
	{
		#region Variables
		public List<Planet> planets;
		#endregion Variables

		#region Properties
		public int GetQuestGroupStatistics
		{
			get
			{
				if (planets == null || planets.Count == 0)
				{
					return -1;
				}

				return 0;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Stamps each planet with its position in the list and throws if planets is null.
		/// </summary>
		public override void Init()
		{
			for (int i = planets.Count - 1; i >= 0; i--)
			{
				planets[i].planetIndex = i;
			}
		}

		public static void UnlockNextMission()
		{
			int[] nextMissionIndex = GetNextMissionIndex();
			if (nextMissionIndex == null)
			{
				PlayerData.Data.gameOver = 1;
				return;
			}

			PlayerData.UnlockMission(nextMissionIndex[0], nextMissionIndex[1]);

			if (RefsCenter.CurrentPlanet.isComingSoon)
			{
				PlayerData.Data.gameOver = 1;
			}
		}

		public static void SetupNextMission()
		{
			int[] nextMissionIndex = GetNextMissionIndex();
			if (nextMissionIndex == null)
			{
				return;
			}

			RefsCenter.CurrentPlanetIndex = nextMissionIndex[0];
			RefsCenter.CurrentMissionIndex = nextMissionIndex[1];
		}

		public static int[] GetNextMissionIndex()
		{
			int[] nextMissionIndex = null;
			if (RefsCenter.CurrentPlanet == null)
			{
				return nextMissionIndex;
			}

			// Example: on planet 1 at mission 2 with 3 missions, index 3 is out of range, so the
			// result is {2, 0} if a third planet exists, and null otherwise.
			int newMissionIndex = RefsCenter.CurrentMissionIndex + 1;
			int newPlanetIndex = RefsCenter.CurrentPlanetIndex + 1;

			if (newMissionIndex < RefsCenter.CurrentPlanet.missionsDatabases.Count)
			{
				nextMissionIndex = new int[2] { RefsCenter.CurrentPlanetIndex, newMissionIndex };
			}
			else if (newPlanetIndex < DataCenter.universe.Get.planets.Count)
			{
				nextMissionIndex = new int[2] { newPlanetIndex, 0 };
			}

			return nextMissionIndex;
		}
		#endregion Methods
	}
}
