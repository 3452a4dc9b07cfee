using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.UI;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public class InterstitialAdTest : ButtonExtension<Button>
    {
        [SerializeField] private Text state;

        public void Fetch()
        {
#if HeyZap
            Heyzap.HZInterstitialAd.SetDisplayListener(
                new HZInterstitialAd.AdDisplayListener(HandleDisplayListener)
                );
            Heyzap.HZInterstitialAd.Fetch();
#elif Yandex

#endif //HeyZap
        }

        public void Show()
        {
#if HeyZap
            Heyzap.HZInterstitialAd.Show();
#elif Yandex

#endif //HeyZap
        }

        private void HandleDisplayListener(string state, string tag)
        {
            string message = string.Format("InterstitialAdTest [{0}] State: {1}", tag, state);

            Debug.Log(message);
            this.state.text = message;
        }
    }
}
