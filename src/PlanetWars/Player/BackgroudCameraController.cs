/*
 * Applies the environment's background colour to this camera when the environment settings ask for
 * one.
 */
using UnityEngine;
using System.Collections;

namespace PlanetWars.Player
{
    [RequireComponent(typeof(Camera))]
    public class BackgroudCameraController : MonoBehaviour
    {
        Camera cam;
        EnviroManager enviroManager;

        private IEnumerator Start()
        {
            // EnviroManager.instance is read only after the first frame ends; with no instance the
            // camera keeps its own clear settings.
            yield return new WaitForEndOfFrame();
            enviroManager = EnviroManager.instance;
            if (enviroManager == null) yield break;
            AssignCameraParams();
        }

        void AssignCameraParams()
        {
            cam = GetComponent<Camera>();

            if (enviroManager.enviroSet.useBackgroundColor)
            {
                cam.clearFlags = CameraClearFlags.SolidColor;
                cam.backgroundColor = enviroManager.enviroSet.BackgroundColor;
            }
        }
    }
}
