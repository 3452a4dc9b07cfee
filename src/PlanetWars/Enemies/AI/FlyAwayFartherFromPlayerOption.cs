/*
 * An Option that sends the fighter past its target. The point lies along the horizontal
 * fighter-to-target direction, pointDistance beyond the target. The option ends when the fighter
 * comes within 10 units of that point, gets farther than pointDistance from the target, or hits
 * the base timeout. It then looks back at the player.
 */
using UnityEngine;
namespace PlanetWars.Enemies.AI {
    [System.Serializable]
    public class FlyAwayFartherFromPlayerOption : Option {
        public float pointDistance;
        Vector3 point;

        public override void StartOption() {
            base.StartOption();

            Vector3 dir = fighter.CurrentTarget.transform.position - fighter.transform.position;
            dir.y = 0;
            // With the target 40 units away and pointDistance 60, the point is 100 units from the
            // fighter and 60 beyond the target.
            Vector3 pushDir = dir.normalized * (fighter.CurrentTarget.distance + pointDistance);
            point = fighter.transform.position + pushDir;

            fighter.EnemyLookAt.SetLookAtPoint(point);
        }

        public override void UpdateOption() {
            // The point's height follows the fighter every frame, so arrival is judged only
            // horizontally.
            point.y = fighter.transform.position.y;

            if(PointIsReached(point) || DistanceToPlayerIsLarge())
                FinishOption();

            base.UpdateOption();
        }

        public override void FinishOption() {
            fighter.EnemyLookAt.LookAtPlayer();
            base.FinishOption();
        }

        private bool DistanceToPlayerIsLarge() {
            return Vector3.Distance(fighter.transform.position, fighter.CurrentTarget.transform.position) > pointDistance;
        }

        private bool PointIsReached(Vector3 point) {
            return Vector3.Distance(fighter.transform.position, point) < 10;
        }
    }
}
