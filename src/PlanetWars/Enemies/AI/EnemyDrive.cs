/*
 * Adds forward movement each frame after base.Update, so the movement applies on the next frame.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class EnemyDrive : Enemy2DMoveController
    {
        protected override void Update()
        {
            base.Update();
            AddPosition(transform.forward);
        }
    }
}
