// Stand-in for Heyzap's HZBannerAd (ads SDK not available here): a banner kept shown at a screen edge.
using System.Collections.Generic;

namespace Heyzap
{
    public class HZBannerAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        public static event AdDisplayListener adDisplayListener;

        private static readonly List<string> shown = new List<string>();

        public static IReadOnlyList<string> ShownTags
        {
            get { return shown; }
        }

        public static bool IsShowing { get; private set; }

        public static string Position { get; private set; }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            adDisplayListener = listener;
        }

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            if (options == null)
                options = new HZBannerShowOptions();

            IsShowing = true;
            Position = options.Position;
            shown.Add(options.Tag);
            UnityEngine.Debug.Log("[Heyzap] HZBannerAd " + options.Tag + ": loaded at the " + Position);

            var listener = adDisplayListener;
            // The banner counts as loaded at once, and the listener hears "loaded" during this
            // call, where the SDK reports it later, once an ad has arrived.
            if (listener != null)
                listener("loaded", options.Tag);
        }

        internal static void Clear()
        {
            shown.Clear();
            IsShowing = false;
            Position = null;
            adDisplayListener = null;
        }
    }
}
