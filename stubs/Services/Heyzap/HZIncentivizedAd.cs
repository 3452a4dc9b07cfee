// Stand-in for Heyzap's HZIncentivizedAd (ads SDK not available here): rewarded video ads.
namespace Heyzap
{
    public class HZIncentivizedAd : HZFullscreenAd<HZIncentivizedAd, HZIncentivizedShowOptions>
    {
    }
}
