/*
 * Names enemy sides: Left is 0, Right is 1 and Vertical is 2.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Enemies
{
    public enum Side
    {
        Left,
        Right,
        Vertical,
    }

}
