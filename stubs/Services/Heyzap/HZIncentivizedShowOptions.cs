// Stand-in for Heyzap's HZIncentivizedShowOptions (ads SDK not available here).
namespace Heyzap
{
    public class HZIncentivizedShowOptions : HZShowOptions
    {
    }
}
