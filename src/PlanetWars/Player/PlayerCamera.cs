/*
 * Sets the near and far clip planes of this camera once on each enable, from render distance
 * tables indexed by PlayerData.Data.graphicsQuality. isHorizonCamera picks the horizon or main
 * start and end values. The active scene name picks the table: exactly "Deris1_2", then names
 * starting with "Umia", then "Arena", otherwise the standard coreData table.
 */
using UnityEngine;
using PlanetWars.Player;
using UnityEngine.SceneManagement;

namespace PlanetWars.Player
{
    [RequireComponent(typeof(Camera))]
    public class PlayerCamera : MonoBehaviour
    {
        public bool isHorizonCamera;

        void OnEnable()
        {
            // Without an EnviroManager instance the camera keeps its current clip planes.
            EnviroManager EnviroMg = EnviroManager.instance;
            if (EnviroMg == null)
                return;

            Camera cam = GetComponent<Camera>();

            // The horizon branch reads horizonCameraClippingStart and End. The main branch below
            // mirrors it with the main camera values, in the same scene order.
            if (isHorizonCamera)
            {
                // The exact name is tested before the prefix checks, so "Deris1_2" never falls
                // into a later branch.
                if (SceneManager.GetActiveScene().name == "Deris1_2") // if deris 1-2, use its own rendering distances
                {
                    cam.nearClipPlane = DataCenter.coreData.Get.deris12RenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.deris12RenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingEnd;
                }
                else if (SceneManager.GetActiveScene().name.StartsWith("Umia")) // if Umia
                {
                    cam.nearClipPlane = DataCenter.coreData.Get.umiaRenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.umiaRenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingEnd;
                }
                else if (SceneManager.GetActiveScene().name.StartsWith("Arena")) // if Arena
                {
                    // Arena distances come from the arenas database, not coreData, and still use
                    // the same quality index, which must lie within that table.
                    cam.nearClipPlane = DataCenter.arenasDatabase.Get.arenaRenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingStart;
                    cam.farClipPlane = DataCenter.arenasDatabase.Get.arenaRenderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingEnd;
                }
                else // in other scenes use standard rendering distance
                {
                    // The fallback for every scene that matched none of the names above.
                    cam.nearClipPlane = DataCenter.coreData.Get.renderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.renderDistances[PlayerData.Data.graphicsQuality].horizonCameraClippingEnd;
                }
            }
            else
            {
                // Same scene order as the horizon branch; only the main camera fields differ.
                if (SceneManager.GetActiveScene().name == "Deris1_2") // if deris 1-2, use its own rendering distances
                {
                    cam.nearClipPlane = DataCenter.coreData.Get.deris12RenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.deris12RenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingEnd;
                }
                else if (SceneManager.GetActiveScene().name.StartsWith("Umia")) // if Umia
                {
                    cam.nearClipPlane = DataCenter.coreData.Get.umiaRenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.umiaRenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingEnd;
                }
                else if (SceneManager.GetActiveScene().name.StartsWith("Arena")) // if Arena
                {
                    cam.nearClipPlane = DataCenter.arenasDatabase.Get.arenaRenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingStart;
                    cam.farClipPlane = DataCenter.arenasDatabase.Get.arenaRenderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingEnd;
                }
                else // in other scenes use standard rendering distance
                {
                    cam.nearClipPlane = DataCenter.coreData.Get.renderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingStart;
                    cam.farClipPlane = DataCenter.coreData.Get.renderDistances[PlayerData.Data.graphicsQuality].mainCameraClippingEnd;
                }
            }
        }
    }
}
