using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.UI;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public class BanerAdTest : ButtonExtension<Button>
    {
        [SerializeField] private Text state;

        public void Fetch()
        {
#if HeyZap
            Heyzap.HZBannerAd.SetDisplayListener(
                new HZBannerAd.AdDisplayListener(HandleDisplayListener)
                );
#elif Yandex

#endif //HeyZap
        }

        public void Show()
        {
#if HeyZap
            Heyzap.HZBannerAd.ShowWithOptions(null);
#elif Yandex

#endif //HeyZap
        }

        private void HandleDisplayListener(string state, string tag)
        {
            string message = string.Format("BanerAdTest [{0}] State: {1}", tag, state);

            Debug.Log(message);
            this.state.text = message;
        }
    }
}
