/*
 * Weapons asset list with a lazily built lookup by weapon type. The file also declares
 * serializable arena data: arena settings with wave presets and rewards at waves 5, 10 and 15,
 * plus tier lists per wave, arena reward entries, per-tier enemy prefab lists, and a base class
 * carrying a shop id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "WEAPONS_DATABASE", menuName = "More/Weapons Database", order = 3)]
	public class WeaponsDatabase : AdvScriptableObject
	{
		public List<WeaponInfo> weapons;

		private Dictionary<WeaponType, WeaponInfo> weaponsDictionary;
		public Dictionary<WeaponType, WeaponInfo> WeaponsDictionary
		{
			get
			{
				if (weaponsDictionary == null)
				{
					// Built only on first access, so later changes to weapons are not reflected.
					// ToDictionary throws if two weapons share a weaponID.
					weaponsDictionary = weapons.ToDictionary(x => x.weaponID, y => {return y;});
				}
				return weaponsDictionary;
			}
		}
	}

	[System.Serializable]
	public class Arena
	{
		public string arenaName;
		public string arenaDescription;
		public Sprite arenaTexture;
		public int arenaCost;
		public string arenaScene;
		public List<ArenaWavePreset> arenaWaves;
		public int turretProbability = 0;
		public int planeProbability = 0;
		public List<Rewards.RewardElement> wave5Rewards;
		public List<Rewards.RewardElement> wave10Rewards;
		public List<Rewards.RewardElement> wave15Rewards;
		public EnviroSet enviroSet;
	}

	[System.Serializable]
	public class ArenaWavePreset
	{
		public List<int> tiers;
	}

	[System.Serializable]
	public class ArenaReward
	{
		public ArenaRewardType rewardType;
		public int count;
		public Sprite rewardIcon;
		public string rewardNameKey;
	}

	[System.Serializable]
	public class ArenaTierPreset
	{
		public List<GameObject> groundEnemies;
		public List<GameObject> turretEnemies;
		public List<GameObject> planeEnemies;
	}

	public class BuyableBase
	{
		public string shopId;
	}
}
