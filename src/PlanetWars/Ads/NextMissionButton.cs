/*
 * Handles the next-mission button. It checks that the player has enough energy for the next
 * mission, advances the game to that mission, plays an ad and loads the mission scene when the ad
 * process ends. Without enough energy, it opens the no-fuel popup, which can retry the click or go
 * to the menu.
 */
using PlanetWars.GameCore.Energy;
using PlanetWars.GUI;
using ElsaFen.Ads;
using ElsaFen.Popups;
using UnityEngine;
using PlanetWars.LoadingScreen;
using PlanetWars.Data;
using UnityEngine.SceneManagement;

namespace PlanetWars.Ads
{
    public class NextMissionButton : MonoBehaviour
    {
        [SerializeField]
        private LoadingButton loadingButton;
        [SerializeField]
        private AdsHelper adsHelper;

        public void OnClick()
        {
            // The cost is that of the mission Next goes to (the current one again when there is
            // none), looked up before SetupNextMission moves to it.
            int[] next = Universe.GetNextMissionIndex();
            MissionData nextMission = next == null ? RefsCenter.CurrentMission : DataCenter.universe.Get.planets[next[0]].LoadMissionData(next[1]);
            int enrgyCost = DataCenter.coreData.Get.energy.energyMissionCost[nextMission.energyCostIndex];
            if (EnergyController.IsEnoughEnergy(enrgyCost))
            {
                Universe.SetupNextMission();
                // The callback is set before ShowAd, so the scene loads once the ad process ends.
                // The loaded scene is whatever RefsCenter.CurrentMission holds at that time.
                adsHelper.OnFinishedAdProcess = LoadNextLevelCallback;
                adsHelper.ShowAd();
            }
            else
            {
                NoFuelPopup popup = PopupsManager.noFuelPopup.Get;
                // Retrying calls OnClick again, which repeats the energy check from the start.
                popup.Setup(OnClick, GoToMenu);
                // Tells the loading button that loading has finished.
                loadingButton.OnLoadFinished(true);
            }
        }

        public void LoadNextLevelCallback(string error)
        {
            // The error string is ignored, so the scene loads whether or not the ad succeeded.
            LoadingScreen.LoadingScreen.LoadScene(RefsCenter.CurrentMission.missionScene, true, SceneType.SCENE_TYPE_LEVEL);
        }

        public void GoToMenu()
        {
            Singleton<LevelManager>.Instance.UnPause();
            SceneManager.LoadScene("MainMenu");
        }
    }
}
