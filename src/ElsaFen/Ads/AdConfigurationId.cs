/*
 * Names each place in the game that can show an ad, from the menu reward popups through arena
 * events to player respawn.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.Ads
{
    public enum AdConfigurationId
    {
        /// <summary>
        /// None is -1, so the real entries count up from 0: MenuRewardPopupEnergy is 2 and
        /// RespawnPlayer is 13.
        /// </summary>
        None = -1,
        MenuRewardPopupIridum = 0,
        MenuRewardPopupSpaceCredit,
        MenuRewardPopupEnergy,
        PlayNextMissionAd,
        PlayAd,
        RestartGameAd,
        BackToMenuAd,
        ExitPlayerScreen,
        PlayerDeath,
        ArenaStart,
        ArenaEnd,
        ExtraRewardMissions,
        ExtraRewardArena,
        RespawnPlayer
    };
}
