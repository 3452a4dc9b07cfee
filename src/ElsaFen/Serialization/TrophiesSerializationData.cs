/*
 * Serializable record of one trophy's achieved flag and its needed and current progress counts.
 */
using System;

namespace ElsaFen.Serialization
{
    [Serializable]
    public class TrophiesSerializationData
    {
        public bool isAchieved;

        public int amountNeeded;

        public int amountCurrent;
    }
}
