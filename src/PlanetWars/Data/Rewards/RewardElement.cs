/*
 * Grants one reward according to its type. Gold, eridium and energy go through their own add
 * calls, while experience and respawns are added straight to the player's data. Ammo goes to a
 * weapon's data through AddAmmo. The ammo weapon is either the one named by weapon or one picked
 * at random among the secondary weapons of the weapons database.
 */
using System;
using System.Collections.Generic;
using PlanetWars.GameCore.Energy;
using UnityEngine;

namespace PlanetWars.Data.Rewards
{
    /// <summary>
    /// One reward: a type and an amount. weapon names the weapon whose ammo REWARD_TYPE_AMMO adds.
    /// </summary>
    [Serializable]
    public class RewardElement
    {
        public RewardType rewardType;
        public int amount;
        public WeaponType weapon;

        /// <summary>
        /// Adds the reward to the player's data. Saving is left to the caller.
        /// </summary>
        public void Grant()
        {
            // A reward type with no case here adds nothing.
            switch (rewardType)
            {
                case RewardType.REWARD_TYPE_GOLD:
                    PlayerData.AddGold(amount);
                    break;
                case RewardType.REWARD_TYPE_AMMO:
                    // Find returns null when no weapon in the database has this weaponID, and
                    // AddAmmo then adds nothing.
                    AddAmmo(DataCenter.weaponsDatabase.Get.weapons.Find(x => x.weaponID == weapon));
                    break;
                case RewardType.REWARD_TYPE_ENERGY:
                    EnergyController.AddEnargy(amount);
                    break;
                case RewardType.REWARD_TYPE_ERIDIUM:
                    PlayerData.AddEridium(amount);
                    break;
                case RewardType.REWARD_TYPE_EXPERIENCE:
                    PlayerData.Data.experiencePoints += amount;
                    break;
                case RewardType.REWARD_TYPE_RESPAWN:
                    PlayerData.Data.respawns += amount;
                    break;
                case RewardType.REWARD_TYPE_RANDOM_AMMO:
                    // Only secondary weapons use ammo.
                    List<WeaponInfo> weapons = DataCenter.weaponsDatabase.Get.weapons.FindAll(x => x.WeaponScript.equipmentType == EquipmentType.SECONDARY_WEAPON);
                    // Range with int bounds leaves out the upper bound, so the index runs from 0
                    // to Count - 1; with three secondary weapons it is 0, 1 or 2.
                    if (weapons.Count > 0)
                    {
                        AddAmmo(weapons[UnityEngine.Random.Range(0, weapons.Count)]);
                    }
                    break;
            }
        }

        private void AddAmmo(WeaponInfo info)
        {
            if (info != null)
            {
                info.WeaponScript.Data.ammoCount += amount;
            }
        }
    }
}
