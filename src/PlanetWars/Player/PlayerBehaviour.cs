/*
 * Base for player components that, in Awake, register with the PlayerShip on the same GameObject
 * when one exists.
 */
using PlanetWars.GUI;
using UnityEngine;

namespace PlanetWars.Player
{
    public abstract class PlayerBehaviour : MonoBehaviour
    {
        [HideInInspector]
        public PlayerShip playerShip;

        /// <summary>
        /// Overrides must call base.Awake to keep this registration.
        /// </summary>
        protected virtual void Awake()
        {
            playerShip = GetComponent<PlayerShip>();

            if (playerShip)
            {
                playerShip.AddPlayerBehaviour(this);
            }
        }
    }
}
