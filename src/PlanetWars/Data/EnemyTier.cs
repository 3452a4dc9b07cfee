/*
 * Serializable stats for one enemy tier, stored by Unity: its name and explosion sound, plus
 * health, damage, activation range and attack values.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Data
{
    [System.Serializable]
    public struct EnemyTier
    {
        public string tierName;
        public Sound3DId explosionSound;
        public float Hp;
        public float damagePerSecond;
        public float activationDistance;
        public float attackPercent;
    }
}
