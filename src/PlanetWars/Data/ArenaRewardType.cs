/*
 * Kinds of arena reward; GOLD is 0 and ERIDIUM is 1.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Data
{
    public enum ArenaRewardType
    {
        GOLD,
        ERIDIUM
    }
}
