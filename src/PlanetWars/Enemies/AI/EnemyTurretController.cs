/*
 * Aims a two-pivot turret at the enemy's current target. Each frame, the target direction is
 * expressed in this transform's frame. Its yaw drives HorizontalPivot and its pitch drives
 * VerticalPivot, each clamped to its limits and eased with Lerp at turnSpeed. When VerticalPivot's
 * forward is within ShootRangeAngle of the target and the attack range reports in range, the
 * EnemyGun fires.
 */
using UnityEngine;
using PlanetWars.Enemies.Targeting;

namespace PlanetWars.Enemies.AI {
    public class EnemyTurretController : EnemyBehaviour {
        public bool debug;

        [Space(10)]
        public Transform HorizontalPivot;
        public Transform VerticalPivot;

        [Range(0.1f, 20)]
        public float turnSpeed = 10;

        [Range(0.5f, 25)]
        public float ShootRangeAngle = 5;

        [HideInInspector]
        public float HorizontalAngleMin = -30;
        [HideInInspector]
        public float HorizontalAngleMax = 30;

        [HideInInspector]
        public float VerticalAngleMin = -30;
        [HideInInspector]
        public float VerticalAngleMax = 30;

        [HideInInspector]
        public EnemyGun shooting;
        public bool IsIndependent;

        private Target target;

        protected override void Awake() {
            if(!IsIndependent)
                base.Awake();
        }

        protected void Start() {
            // A gun already assigned is kept; a lookup happens only when none is set.
            if(!shooting)
                shooting = intelligentEnemy.GetEnemyBehaviour<EnemyGun>();
        }

        protected void Update() {
            target = intelligentEnemy.CurrentTarget;
            if(target == null)
                return;

            Targetting();

            if(CanShoot())
                shooting.Shoot();
        }

        private bool CanShoot() {
            float angle = Vector3.Angle(VerticalPivot.forward, target.transform.position - VerticalPivot.position);
            return angle <= ShootRangeAngle && intelligentEnemy.atackDistance.InRange;
        }

        private void Targetting() {
            // The direction is measured from VerticalPivot and is used for both yaw and pitch.
            Quaternion lookRotation = Quaternion.LookRotation(target.transform.position - VerticalPivot.position);
            // Removing this transform's rotation leaves the look direction in its local frame, so
            // the angles can be applied as localRotation values.
            Quaternion q = Quaternion.Inverse(transform.rotation) * lookRotation;

            float yAngle = ClampRotation(q.eulerAngles.y, HorizontalAngleMin, HorizontalAngleMax);

            // The Lerp factor deltaTime * turnSpeed closes a fraction of the remaining angle each
            // frame, for example 0.016 * 10 = 16%.
            HorizontalPivot.localRotation = Quaternion.Lerp(HorizontalPivot.localRotation, Quaternion.Euler(0, yAngle, 0), Time.deltaTime * turnSpeed);

            float xAngle = ClampRotation(q.eulerAngles.x, VerticalAngleMin, VerticalAngleMax);
            VerticalPivot.localRotation = Quaternion.Lerp(VerticalPivot.localRotation, Quaternion.Euler(xAngle, 0, 0), Time.deltaTime * turnSpeed);
        }

        private float ClampRotation(float value, float min, float max) {
            // Euler angles arrive in 0..360. Values under 180 count as positive and are clamped to
            // 0..max; the rest count as negative and are clamped to 360+min..360. With limits of
            // -30..30, 45 becomes 30 and 300 becomes 330.
            return value < 180f ? Mathf.Clamp(value, 0, max) : Mathf.Clamp(value, 360 + min, 360);
        }
    }
}
