/*
 * Serializable description of one fraction. It holds a name, text keys for the description and
 * bonus, avatar sprites, and a bonus made of ship stats plus a gold bonus.
 */
using UnityEngine;

namespace PlanetWars.Data
{
    [System.Serializable]
    public class FractionData
    {
        public string fractionName;
        public string fractionDescriptionKey;
        public Sprite avatarSprite;
        public Sprite avatarDialogSprite;
        public string bonusTextKey;
        public FractionBonus bonus;

        [System.Serializable]
        public struct FractionBonus
        {
            public ShipStatistics shipStats;
            public float goldBonus;
        }
    }
}
