/*
 * Keeps a link back to its ChannelLaserGun, and Expire removes the rocket's game object half a
 * second after it is called.
 */
using PlanetWars.Player.ShootingSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class ChannelRocket : MonoBehaviour
    {
        [HideInInspector]
        public ChannelLaserGun channelLaserGun;
        
        public void Expire()
        {
            if (gameObject != null)
            {
                Destroy(gameObject, 0.5f);
            }
        }
    }
}
