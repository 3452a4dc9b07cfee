/*
 * Tells a menu scene (0) apart from a level scene (1).
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.LoadingScreen
{
    public enum SceneType {
        SCENE_TYPE_MENU,
        SCENE_TYPE_LEVEL,
    }
}
