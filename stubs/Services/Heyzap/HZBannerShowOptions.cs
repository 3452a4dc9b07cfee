// Stand-in for Heyzap's HZBannerShowOptions (ads SDK not available here): tag and screen edge of a banner.
namespace Heyzap
{
    public class HZBannerShowOptions : HZShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";

        public string Position = POSITION_BOTTOM;
    }
}
