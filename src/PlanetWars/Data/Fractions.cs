/*
 * Exposes the current avatar's fraction bonuses as multipliers.
 */
using System.Collections.Generic;

namespace PlanetWars.Data
{
    // nakładka(shipStats) na statystyki chojraka(avatarId) nadająca mu bonusy I{+x%} + (1f)
    [System.Serializable]
    public class Fractions
    {
        public List<FractionData> fractions;

        /// <summary>
        /// Both properties index fractions by the player's avatarId and add 1, so a stored gold
        /// bonus of 0.2 becomes a multiplier of 1.2.
        /// </summary>
        public ShipStatistics ShipStatsBonus
        {
            get { return fractions[PlayerData.Data.avatarId].bonus.shipStats + 1f; }
        }
        public float GoldBonus
        {
            get { return fractions[PlayerData.Data.avatarId].bonus.goldBonus + 1f; }
        }
    }
}
