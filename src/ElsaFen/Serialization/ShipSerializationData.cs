/*
 * Saved ship state: skin index, tier and per-stat levels.
 */
using System;
using PlanetWars.Data;

namespace ElsaFen.Serialization
{
    [Serializable]
    public class ShipSerializationData
    {
        public int skinIndex;
        public int shipTier;
        public ShipStatistics shipLevels;
    }
}
