// Stand-in for the Heyzap SDK's ad cache (ads SDK not available here): fetched tags of one ad kind and the shows made.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    internal class AdInventory
    {
        private readonly HashSet<string> fetched = new HashSet<string>();
        private readonly List<string> shown = new List<string>();

        public IReadOnlyList<string> Shown
        {
            get { return shown; }
        }

        public static string TagOf(string tag)
        {
            return string.IsNullOrEmpty(tag) ? HZShowOptions.DEFAULT_TAG : tag;
        }

        public void Fetch(string tag, Action<string, string> report)
        {
            tag = TagOf(tag);
            fetched.Add(tag);
            report("available", tag);
        }

        public bool IsAvailable(string tag)
        {
            return fetched.Contains(TagOf(tag));
        }

        /// <summary>
        /// A fetched ad is shown once: "show", then "incentivized_result_complete" when rewarded,
        /// then "hide". As on a device, the fullscreen ad sends the game to the background while it
        /// shows (OnApplicationPause true, then false after "hide"). An ad that was not fetched
        /// reports "failed".
        /// </summary>
        public void Show(string tag, bool incentivized, Action<string, string> report)
        {
            tag = TagOf(tag);
            if (!fetched.Remove(tag))
            {
                report("failed", tag);
                return;
            }

            shown.Add(tag);
            report("show", tag);
            Engine.ApplicationPause(true);
            if (incentivized)
                report("incentivized_result_complete", tag);
            report("hide", tag);
            Engine.ApplicationPause(false);
        }

        public void Clear()
        {
            fetched.Clear();
            shown.Clear();
        }
    }
}
