// Stand-in for Heyzap's HZInterstitialAd (ads SDK not available here): fullscreen interstitial ads.
namespace Heyzap
{
    public class HZInterstitialAd : HZFullscreenAd<HZInterstitialAd, HZShowOptions>
    {
    }
}
