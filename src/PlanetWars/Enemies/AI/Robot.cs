/*
 * Mech that copies its activation state into the animator's "IsOn" flag.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Robot : Mech
    {
        protected override void OnActionValueChangedHandler(bool active)
        {
            base.OnActionValueChangedHandler(active);
            animator.SetBool("IsOn", active);
        }
    }
}
