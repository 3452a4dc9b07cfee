/*
 * Lists ad formats; None is 0, so a default AdType value means no ad.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace ElsaFen.Ads
{
    public enum AdType
    {
        None = 0,
        Interstitial = 1,
        Video = 2,
        RewardedVideo = 3,
        Baner_Top = 4,
        Baner_Bottom = 5
    }
}
