/*
 * Asset holding the experience needed for each player level. GenerateLevels fills the levels array
 * by sampling the chart curve at evenly spaced points from 0 to 1, scaling by lastLevelValue and
 * optionally rounding. GetNeededExpForLevel reads that array.
 */
using UnityEngine;

namespace PlanetWars.Data 
{
    [CreateAssetMenuAttribute(menuName = "More/Player levels", fileName = "PLAYER_LEVES", order = 10)]
    public class PlayerLevels : AdvScriptableObject 
    {
        public int roundTo;
        public int levelCount;
        [Space(10)]
        public int lastLevelValue;
        public AnimationCurve chart;
        [Space(10)]
        public int[] levels;

        public void GenerateLevels() 
        {
            // Leaves the existing levels untouched when the count is zero or negative.
            if (levelCount <= 0) 
            {
                Debug.LogError("PlayerLevels => Level Count can't be 0");
                return;
            }

            levels = new int[levelCount];

            for (int i = 0; i < levelCount; i++) 
            {
                // The cast truncates toward zero. With 3 levels, i = 1 samples the curve at 0.5.
                // Rounding then snaps to the nearest multiple of roundTo: for a value of 437 with
                // roundTo 50, 437 / 50 = 8.74 rounds to 9, giving 450.
                levels[i] = (int)(chart.Evaluate((float)i / (float)(levelCount - 1)) * lastLevelValue);
                if (roundTo > 0) {
                    levels[i] = Mathf.RoundToInt((float)levels[i] / roundTo) * roundTo;
                }
            }
        }

        public int GetNeededExpForLevel(int level) {
            // Out-of-range levels are clamped: with 5 entries, level 7 reads levels[4] and -1
            // reads levels[0].
            int clampedLevel = Mathf.Clamp(level, 0, levels.Length - 1);
            return levels[clampedLevel];
        }
    }

}
