/*
 * Defines a purchasable ship entry with its type, name, upgrade cost values, prefab and skins. It
 * also defines ShipStatistics, a value holding speed, health and shield with field-by-field
 * arithmetic operators. Each operator returns a new struct, so combining stats never changes the
 * operands.
 */
using System;
using System.Collections.Generic;
using PlanetWars.Player;
using UnityEngine;

namespace PlanetWars.Data
{
    [Serializable]
    public class ShipDescription : BuyableBase
    {
        public ShipType shipType;

        public string shipName;

        public int upgradeCost;
        public int upgradeCostMultiplier;

        public GameObject prefab;

        public List<Skin> skins;

        public void SetSkin(Skin skin)
        {
        }
    }

    /// <summary>
    /// Being a struct, assignment copies all three values, so changing a copy leaves the source
    /// untouched.
    /// </summary>
    [Serializable]
    public struct ShipStatistics
    {
        public float speed;
        public float health;
        public float shield;

        public ShipStatistics(float speed, float health, float shield)
        {
            this.speed = speed;
            this.health = health;
            this.shield = shield;
        }

        /// <summary>
        /// Subtracts field by field: (10,100,50) minus (4,20,10) gives (6,80,40).
        /// </summary>
        public static ShipStatistics operator -(ShipStatistics c1, ShipStatistics c2)
        {
            return new ShipStatistics
            {
                speed = c1.speed - c2.speed,
                health = c1.health - c2.health,
                shield = c1.shield - c2.shield
            };
        }

        public static ShipStatistics operator +(ShipStatistics c1, ShipStatistics c2)
        {
            return new ShipStatistics
            {
                speed = c1.speed + c2.speed,
                health = c1.health + c2.health,
                shield = c1.shield + c2.shield
            };
        }

        /// <summary>
        /// Adds one scalar to every field: (10,100,50) plus 5 gives (15,105,55).
        /// </summary>
        public static ShipStatistics operator +(ShipStatistics c1, float value)
        {
            return new ShipStatistics
            {
                speed = c1.speed + value,
                health = c1.health + value,
                shield = c1.shield + value
            };
        }

        /// <summary>
        /// Multiplies matching fields rather than taking a dot product: (2,3,4) times (5,1,0.5)
        /// gives (10,3,2).
        /// </summary>
        public static ShipStatistics operator *(ShipStatistics c1, ShipStatistics c2)
        {
            return new ShipStatistics
            {
                speed = c1.speed * c2.speed,
                health = c1.health * c2.health,
                shield = c1.shield * c2.shield
            };
        }

        /// <summary>
        /// Scales all fields: (10,100,50) times 0.5 gives (5,50,25).
        /// </summary>
        public static ShipStatistics operator *(ShipStatistics c1, float value)
        {
            return new ShipStatistics
            {
                speed = c1.speed * value,
                health = c1.health * value,
                shield = c1.shield * value
            };
        }

        /// <summary>
        /// Uses float division, so dividing by zero gives infinities or NaN instead of throwing.
        /// </summary>
        public static ShipStatistics operator /(ShipStatistics c1, float value)
        {
            return new ShipStatistics
            {
                speed = c1.speed / value,
                health = c1.health / value,
                shield = c1.shield / value
            };
        }
    }
}
