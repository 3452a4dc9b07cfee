/*
 * Serializable projectile settings: damage, speed and the firing enemy, which guns fill in before
 * firing.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies
{
    [Serializable]
    public class GunSettings
    {
        [HideInInspector]
        public IntelligentEnemy source;
        public float damage;
        public float speed;
    }
}
