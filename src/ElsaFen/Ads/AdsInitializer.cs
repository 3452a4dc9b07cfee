using PlanetWars;
using UnityEngine;
using UnityEngine.Purchasing;
#if HeyZap
using Heyzap;
#endif
namespace ElsaFen.Ads
{
    public class AdsInitializer : MonoBehaviour
    {
        private void Start()
        {
			try
			{
#if HeyZap
				HeyzapAds.Start(AdsSettings.hayZapId, HeyzapAds.FLAG_NO_OPTIONS);
#endif
                AdsSystem.LoadFile();

                Debug.Log("AdsInitializer >> Initialization complited");
			}

			catch (System.Exception ex)
			{
                Debug.Log("Exception during initializing HeyZap plugin" + ex);
            }
        }
    }
}
