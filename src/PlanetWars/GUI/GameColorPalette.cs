/*
 * Named game colors; None is 0, and BlackBackground100Alpha follows 5, so it is 6.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.GUI
{
    public enum GameColorPalette
    {
        None = 0,
        Blue = 1,
        Red = 2,
        Gray = 3,
        DarkBlue = 4,
        BlackBackground80Alpha=5,
        BlackBackground100Alpha
    }
}
