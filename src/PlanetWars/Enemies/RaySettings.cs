/*
 * Beam settings: GunSettings plus the beam's full length and width, which Ray uses for sizing.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies
{
    [Serializable]
    public class RaySettings : GunSettings
    {
        public float length;
        public float width;
    }
}
