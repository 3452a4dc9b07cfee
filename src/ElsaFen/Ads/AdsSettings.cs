/*
 * A ScriptableObject asset holding ad tuning: the AdsConfig block, the main-menu rewarded ad
 * entries, a link, a respawn interval in seconds and two reward multipliers. AdsConfig is the type
 * that AdsSystem parses from the downloaded JSON. AdsSystem then replaces config with it and
 * builds its tag lookup from tagsConfiguration.
 */
using System.Collections.Generic;
using PlanetWars;
using UnityEngine;

namespace ElsaFen.Ads
{
    [CreateAssetMenu(fileName = "ADS_SETTINGS", menuName = "Utils/Ads settings", order = 1)]
    public class AdsSettings : AdvScriptableObject
    {
        public const string hayZapId = "YOUR_HEYZAP_PUBLISHER_ID";

        public AdsConfig config;
        [Tooltip("0 - Eridium, 1 - Credit, 2 - Energy")]
        public RewardedAdSettings[] mainMenuRewardedAds;
        [Space(10)]
        public string facebookUrl;
        [Tooltip("In seconds")]
        public int respawnAdInterval;
        public float missionExtraRewardMultiplier;
        public float arenaExtraRewardMultiplier;


        [System.Serializable]
        public class AdsConfig
        {
            /// <summary>
            /// The number of real-time seconds that AdsHelper.TimeExpired waits before closing an
            /// unfinished ad with "Time Expired".
            /// </summary>
            public float maxWaitTime;
            /// <summary>
            /// Probability to choose ad type [0,1]
            /// </summary>
            public List<AdConfiguration> tagsConfiguration;
        }
    }
}
