/*
 * Base for air enemies. After base startup it finds its EnemyGun. It fires each frame while the
 * attack range is in range and the target is within shootIfPlayerInAngle of its facing. Once
 * starting is over, it enables or disables the gun to match the action state, and it scores as an
 * aircraft.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies {
    public class AirForces : MovableEnemy {
        private EnemyGun shootingSystem;

        [SerializeField, Range(0, 180)]
        private float shootIfPlayerInAngle;

        protected override void Start() {
            base.Start();
            shootingSystem = GetEnemyBehaviour<EnemyGun>();
        }

        protected override void Update() {
            base.Update();
            if(atackDistance.InRange && CanShoot()) {
                shootingSystem.Shoot();
            }
        }

        private bool CanShoot() {
            Vector3 dirToPlayer = CurrentTarget.transform.position - transform.position;

            Quaternion lookRotation = Quaternion.LookRotation(dirToPlayer);
            // This is the angle between the current facing and a rotation pointing straight at the
            // target. With a limit of 30, a target 20 degrees off-axis is fired upon.
            float angle = Quaternion.Angle(transform.rotation, lookRotation);

            return angle < shootIfPlayerInAngle;
        }

        protected override void OnActionValueChangedHandler(bool active) {
            base.OnActionValueChangedHandler(active);

            // While IsStarting, the gun is left as it is.
            if(IsStarting) {
                return;
            }

            shootingSystem.enabled = active;
        }

        protected override void GetScoreValue() {
            // Score is the global aircraft value times ScoreMultipler, rounded. For example, 100 *
            // 1.25 gives 125.
            scoreValue = Mathf.RoundToInt(DataCenter.globalScoreValues.Get.aircraftValue * ScoreMultipler());
        }
    }
}
