using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.UI;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public class VideoAdTest : ButtonExtension<Button>
    {
        [SerializeField] private Text state;

        public void Fetch()
        {
#if HeyZap
            Heyzap.HZVideoAd.SetDisplayListener(
                new HZVideoAd.AdDisplayListener(HandleDisplayListener)
                );
            Heyzap.HZVideoAd.Fetch();
#elif Yandex

#endif //HeyZap
        }

        public void Show()
        {
#if HeyZap
            Heyzap.HZVideoAd.Show();
#elif Yandex

#endif //HeyZap
        }

        private void HandleDisplayListener(string state, string tag)
        {
            string message = string.Format("VideoAdTest [{0}] State: {1}", tag, state);

            Debug.Log(message);
            this.state.text = message;
        }
    }
}
