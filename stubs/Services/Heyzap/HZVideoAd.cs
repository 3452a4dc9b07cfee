// Stand-in for Heyzap's HZVideoAd (ads SDK not available here): fullscreen video ads.
namespace Heyzap
{
    public class HZVideoAd : HZFullscreenAd<HZVideoAd, HZShowOptions>
    {
    }
}
