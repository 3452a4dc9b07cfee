/*
 * Plain serializable pair holding one weapon's level and ammo count.
 */
using UnityEngine;

using PlanetWars.Data;

namespace ElsaFen.Serialization
{
	[System.Serializable]
	public class WeaponSerializationData
	{
		public int level;
		public int ammoCount;
	}
}
