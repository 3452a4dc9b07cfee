/*
 * An Option that holds the fighter near its target. It ends immediately if the target is already
 * closer than stopArea.x. While it runs, horizontal flight and horizontal collision detection are
 * switched off whenever the target is within stopArea.y. FinishOption turns both back on before
 * reporting.
 */
using UnityEngine;
namespace PlanetWars.Enemies.AI {
    [System.Serializable]
    public class StayInPlaceOption : Option {
        public Vector2 stopArea;
        bool distanceToSmall;

        public override void StartOption() {
            base.StartOption();

            if(DistanceToPlayerIsToSmall())
                FinishOption();
        }

        public override void UpdateOption() {
            // With stopArea (20, 80), a target 100 away keeps horizontal flight on, while one 60
            // away turns it off.
            bool stop = fighter.CurrentTarget.distance > stopArea.y;

            fighter.EnemyFlightModule.flyHorizontal = stop;
            fighter.EnemyTwoAxisAvoidObstaclesSystem.detectHorizontalCollision = stop;

            base.UpdateOption();
        }

        public override void FinishOption() {
            fighter.EnemyFlightModule.flyHorizontal = true;
            fighter.EnemyTwoAxisAvoidObstaclesSystem.detectHorizontalCollision = true;
            base.FinishOption();
        }

        private bool DistanceToPlayerIsToSmall() {
            return Vector3.Distance(fighter.transform.position, fighter.CurrentTarget.transform.position) < stopArea.x;
        }
    }
}
