/*
 * Restarts the current scene after an ad. In normal missions, energy is checked first; if there is
 * too little, the no-fuel popup opens instead. Arena scenes skip the energy check and always go
 * straight to the ad.
 */
using ElsaFen.Ads;
using ElsaFen.Popups;
using PlanetWars.GameCore.Energy;
using PlanetWars.GUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlanetWars.LoadingScreen;

namespace PlanetWars.Ads
{
    public class RestartButton : MonoBehaviour
    {
        [SerializeField]
        private LoadingButton loadingButton;
        [SerializeField]
        private AdsHelper adsHelper;

        public void OnClick()
        {
            if (SceneManager.GetActiveScene().name.StartsWith("Arena"))
            {
                adsHelper.OnFinishedAdProcess = Restart;
                adsHelper.ShowAd();
                return;
            }

            // The cost comes from the current mission's index into the energy cost table, because
            // a restart replays that mission.
            int enrgyCost = DataCenter.coreData.Get.energy.energyMissionCost[RefsCenter.CurrentMission.energyCostIndex];
            if (EnergyController.IsEnoughEnergy(enrgyCost))
            {
                adsHelper.OnFinishedAdProcess = Restart;
                adsHelper.ShowAd();
            }
            else
            {
                NoFuelPopup popup = PopupsManager.noFuelPopup.Get;
                popup.Setup(OnClick, GoToMenu);
                loadingButton.OnLoadFinished(true);
            }
        }

        public void Restart(string error)
        {
            // Clears the callback before loading so this handler is not kept on the ads helper.
            // The error value is ignored.
            adsHelper.OnFinishedAdProcess = null;
            LoadingScreen.LoadingScreen.LoadScene(SceneManager.GetActiveScene().name, true, SceneType.SCENE_TYPE_LEVEL);
        }

        public void GoToMenu()
        {
            Singleton<LevelManager>.Instance.UnPause();
            SceneManager.LoadScene("MainMenu");
        }
    }
}
