/*
 * Title-screen component. On start it logs the user in, initializes purchasing and starts ads.
 * LoadIntro then sends the player through the loading screen, to the main menu if the tutorial is
 * done or to the intro otherwise.
 */
using System;
using Facebook.Unity;
using Heyzap;
using PlanetWars.LoadingScreen;
using UnityEngine;

namespace PlanetWars.GUI
{
    public class TitleScreen : MonoBehaviour
    {
        /// <summary>
        /// Each startup step has its own try block, so a failure in one is only logged and does not
        /// stop the others.
        /// </summary>
        void Start()
        {
            try
            {
                GameServicesWrapper.LogInUser();
            }
            catch (Exception ex)
            {
                Debug.Log("Exception during login on Google Play account " + ex);
            }

            try
            {
                IAPManager.InitializePurchasing();
            }
            catch (Exception ex)
            {
                Debug.Log("Exception during initialize purchasing " + ex);
            }

            try
            {
                HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            }
            catch (Exception ex)
            {
                Debug.Log("Exception during initialize ads" + ex);
            }
        }

        public void LoadIntro()
        {
            // Both targets load with waitForFeedback false, so the loading screen fades out on its
            // own once the scene is in.
            if (PlayerData.Data.tutorialCompleted == 1)
            {
                LoadingScreen.LoadingScreen.LoadScene("MainMenu", false, SceneType.SCENE_TYPE_MENU);
            }
            else
            {
                LoadingScreen.LoadingScreen.LoadScene("Intro", false, SceneType.SCENE_TYPE_MENU);
            }
        }
    }

}
