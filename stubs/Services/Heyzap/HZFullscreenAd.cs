// Stand-in for what Heyzap's fullscreen ad classes (HZInterstitialAd, HZVideoAd, HZIncentivizedAd) share (ads SDK not available here).
using System.Collections.Generic;

namespace Heyzap
{
    public abstract class HZFullscreenAd<TAd, TOptions> where TOptions : HZShowOptions
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static event AdDisplayListener adDisplayListener;

        private static readonly AdInventory ads = new AdInventory();

        public static IReadOnlyList<string> ShownTags
        {
            get { return ads.Shown; }
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            adDisplayListener = listener;
        }

        public static void Fetch()
        {
            Fetch(null);
        }

        public static void Fetch(string tag)
        {
            // The ad becomes available at once, and "available" is reported during this call,
            // where the SDK reports it later, after an ad has downloaded.
            ads.Fetch(tag, Report);
        }

        public static bool IsAvailable()
        {
            return IsAvailable(null);
        }

        public static bool IsAvailable(string tag)
        {
            return ads.IsAvailable(tag);
        }

        public static void Show()
        {
            ShowWithOptions(null);
        }

        public static void ShowWithOptions(TOptions options)
        {
            ads.Show(options == null ? null : options.Tag, typeof(TOptions) == typeof(HZIncentivizedShowOptions), Report);
        }

        internal static void Clear()
        {
            ads.Clear();
            adDisplayListener = null;
        }

        private static void Report(string state, string tag)
        {
            UnityEngine.Debug.Log("[Heyzap] " + typeof(TAd).Name + " " + tag + ": " + state);
            var listener = adDisplayListener;
            if (listener != null)
                listener(state, tag);
        }
    }
}
