// Stand-in for Heyzap's HZShowOptions (ads SDK not available here): which ad tag to show.
namespace Heyzap
{
    public class HZShowOptions
    {
        public const string DEFAULT_TAG = "default";

        private string tag = DEFAULT_TAG;

        public string Tag
        {
            get { return tag; }
            set { tag = string.IsNullOrEmpty(value) ? DEFAULT_TAG : value; }
        }
    }
}
