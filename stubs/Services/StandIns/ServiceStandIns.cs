// Stand-in-only entry (no vendor counterpart): puts every third-party service stand-in back to its first state, for tests.
using Assets.SimpleAndroidNotifications;
using Fabric.Answers;
using GooglePlayGames;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;

namespace StandIns
{
    public static class ServiceStandIns
    {
        public static void Reset()
        {
            HZInterstitialAd.Clear();
            HZVideoAd.Clear();
            HZIncentivizedAd.Clear();
            HZBannerAd.Clear();
            HeyzapAds.Clear();
            StandInStore.Clear();
            PlayGamesPlatform.Clear();
            Social.Active = null;
            Answers.Clear();
            NotificationManager.Clear();
            NotificationIdHandler.Clear();
        }
    }
}
