/*
 * Asset of game-wide core settings. It holds energy rules, the maximum values for the ship stat
 * sliders, fractions, reward icons, side-objective rewards, respawn cost and engine volume. It
 * also keeps three separate render-distance lists.
 */
using System.Collections.Generic;
using PlanetWars.Data.Rewards;
using UnityEngine;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "GAME_CORE_DATA", menuName = "More/Game Core Data", order = 1)]
    public class CoreData : AdvScriptableObject
    {
        public EnergyData energy;
        public ShipStatistics maxShipSlidersValues;
        public Fractions fractions;
        public RewardsIcons rewardsIcons;
        public SideObjectiveRewards sideObjectiveRewards;        

        public int respawnCost;
        public float engineVolume;
        public List<RenderDistances> renderDistances;
        public List<RenderDistances> deris12RenderDistances;
        public List<RenderDistances> umiaRenderDistances;
    }

    /// <summary>
    /// Energy rules nested in the core asset: starting capacity, seconds needed to refill one unit,
    /// and a list of mission energy costs.
    /// </summary>
    [System.Serializable]
    public class EnergyData
    {
        public float startEnergyCapacity;
        public int secondsToRefillOneEnergy;
        public List<int> energyMissionCost;
    }
}
