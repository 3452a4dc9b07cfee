using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.UI;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public class IncentivizedAdTest : ButtonExtension<Button>
    {
        [SerializeField] private Text state;

        public void Fetch()
        {
#if HeyZap
            Heyzap.HZIncentivizedAd.SetDisplayListener(
                new HZIncentivizedAd.AdDisplayListener(HandleDisplayListener)
                );
            Heyzap.HZIncentivizedAd.Fetch();
#elif Yandex
        
#endif //HeyZap
        }

        public void Show()
        {
#if HeyZap
            Heyzap.HZIncentivizedAd.Show();
#elif Yandex
        
#endif //HeyZap
        }

        private void HandleDisplayListener(string state, string tag)
        {
            string message = string.Format("IncentivizedAdTest [{0}] State: {1}", tag, state);

            Debug.Log(message);
            this.state.text = message;
        }
    }
}
