/*
 * Asset of arena definitions and shared arena settings. It holds the seconds between waves, tier
 * presets, render distances, and the prefabs for the speed, health and shield bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Data
{
    [CreateAssetMenuAttribute(menuName = "More/Arenas Database", fileName = "ARENAS_DATABASE", order = 2)]
    public class ArenasDatabase : AdvScriptableObject
    {
        public List<Arena> arenas;
        public int secondsBetweenArenaWaves;
        public List<ArenaTierPreset> arenaTiers;
        public List<RenderDistances> arenaRenderDistances;
        public GameObject speedBonusPrefab;
        public GameObject healthBonusPrefab;
        public GameObject shieldBonusPrefab;
    }
}
