// Stand-in for Heyzap's HeyzapAds entry point (ads SDK not available here).
namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static string PublisherId { get; private set; }
        public static int Options { get; private set; }

        public static void Start(string publisherId, int options)
        {
            PublisherId = publisherId;
            Options = options;
        }

        internal static void Clear()
        {
            PublisherId = null;
            Options = 0;
        }
    }
}
