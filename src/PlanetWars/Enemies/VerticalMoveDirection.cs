/*
 * Signed vertical direction: Up is 1, Down is -1 and None is 0.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Enemies
{
    public enum VerticalMoveDirection
    {
        Up = 1,
        None = 0,
        Down = -1
    }

}
