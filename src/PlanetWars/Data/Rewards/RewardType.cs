/*
 * Kinds of reward a grant can give, from gold, ammo and energy to experience and respawn; valued 0
 * to 6.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Data.Rewards
{
    public enum RewardType
    {
        REWARD_TYPE_GOLD,
        REWARD_TYPE_AMMO,
        REWARD_TYPE_ENERGY,
        REWARD_TYPE_ERIDIUM,
        REWARD_TYPE_EXPERIENCE,
        REWARD_TYPE_RESPAWN,
        REWARD_TYPE_RANDOM_AMMO,
    }
}
