/*
 * Player ship models, from X_5 at 0 to Thanatos at 5.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace PlanetWars.Player
{
    public enum ShipType
    {
        X_5,
        Nemesis,
        Antioch,
        Reaver,
        Lambert,
        Thanatos
    }
}
