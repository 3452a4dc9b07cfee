/*
 * Asset holding a list of tip strings, which starts as an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data.Tips
{
	[CreateAssetMenu(fileName = "TIPS_DATA", menuName = "More/TipsData")]
	public class TipsData : AdvScriptableObject
	{
		public List<string> tips = new List<string>();
	}
}
