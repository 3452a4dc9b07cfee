/*
 * Tank that stops moving while its ray gun's beam is on.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class RayTank : Tank
    {
        private RayGun rayGun;

        protected override bool BlockMove()
        {
            return rayGun.isRayOn;
        }
        protected override void Start()
        {
            base.Start();
            // The cast throws InvalidCastException if the tank's gun is not a RayGun.
            rayGun = (RayGun) enemyGun;
        }
    }
}
