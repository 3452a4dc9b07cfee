/*
 * Serializable mission record holding display text, sprite, scene name, environment, objectives,
 * dialog, rewards and map indicator position, built on BuyableBase.
 */
using System;
using PlanetWars.Data;
using PlanetWars.Data.Rewards;
using UnityEngine;

namespace PlanetWars.Data
{
    [Serializable]
    public class MissionData : BuyableBase
    {
        /// <summary>
        /// Not serialized, so it is left at its default after loading and must be set at runtime.
        /// </summary>
        [NonSerialized]
        public int missionIndex;
        public string missionName;
        public string missionDescription;
        public Sprite missionTexture;
        public int missionID;
        public int energyCostIndex;
        public EnviroSet enviroSet;
        public string missionScene;
        public ObjectivesGroup objectivesGroup;
        public Dialog dialog;
        public Rewards.Rewards rewards;
        public Vector2 missionIndicatorPos;
    }
}
