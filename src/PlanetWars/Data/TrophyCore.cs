/*
 * Asset made from the editor's create menu that pairs a trophy identifier with the localization
 * keys for its mission title and description.
 */
using UnityEngine;
using ElsaFen.Achievements;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [System.Serializable]
	[CreateAssetMenu(fileName = "Trophy", menuName = "More/TrophyCore")]
	public class  TrophyCore : ScriptableObject
	{
        public TrophiesNames trophyName;
        public string missionTitleLocalizationKey;
        public string missionDescLocalizationKey;
	}
}
