/*
 * Serializable settings for one building tier: its name, explosion sound and hit points, stored by
 * Unity.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Data
{
    [System.Serializable]
    public struct BuildingTier
    {
        public string tierName;
        public Sound3DId explosionSound;
        public float Hp;
    }
}
