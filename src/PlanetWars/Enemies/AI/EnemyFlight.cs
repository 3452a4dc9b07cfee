/*
 * Flies an enemy forward while homing on its current target's height. Each Update first applies
 * the previous frame's sums through the base class. It then adds the forward and vertical offsets
 * for the next frame and a mesh pitch taken from xRotAnimation. Height homing pauses while the
 * Vertical side has contacts, leaving those changes to the avoidance system.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    [RequireComponent(typeof(Enemy3DAvoidObstaclesSystem))]
    public class EnemyFlight : Enemy3DMoveController
    {
        [SerializeField] private AnimationCurve xRotAnimation;

        [NonSerialized]
        public bool flyHorizontal = true;
        [NonSerialized]
        public bool flyVertical = true;

        [SerializeField] public Vector3 verticalDirection;

        [SerializeField] private float reduceVerticalSpeedBelowDistance = 20;

        private Vector3 lastPosition;
        private Enemy3DAvoidObstaclesSystem enemyAvoidObstaclesSystem;

        protected void Start()
        {
            enemyAvoidObstaclesSystem = intelligentEnemy.GetEnemyBehaviour<Enemy3DAvoidObstaclesSystem>();
            lastPosition = Vector3.zero;
        }

        protected override void Update()
        {
            base.Update();
            AddPosition(GetPositionTranslation());
            AddMeshRotation(GetModelRotation());
        }

        public Vector3 GetPositionTranslation()
        {
            Vector3 positionTranslation = Vector3.zero;

            if (flyHorizontal)
                positionTranslation += transform.forward;

            if(flyVertical)
                positionTranslation += GetVerticalDirection();

            return positionTranslation;
        }

        private Vector3 GetVerticalDirection()
        {
            verticalDirection = Vector3.zero;
            // Requires a current target; its transform is read without a null check.
            float yOffset = transform.position.y - intelligentEnemy.CurrentTarget.transform.position.y;

            if (!IsVerticalCollision())
            {
                // Climbs when below the target and descends when above; at equal height, the
                // scaling below reduces this to 0.
                verticalDirection.y = yOffset < 0 ? 1 : -1;
                verticalDirection.y *= enemyAvoidObstaclesSystem.verticalSpeed;

                if (DistanceIsSmall(yOffset))
                    verticalDirection.y *= (Math.Abs(yOffset) / reduceVerticalSpeedBelowDistance);
            }

            return verticalDirection;
        }

        private bool IsVerticalCollision()
        {
            return enemyAvoidObstaclesSystem != null && enemyAvoidObstaclesSystem.collisions[Side.Vertical].collision;
        }

        private bool DistanceIsSmall(float distance)
        {
            return Mathf.Abs(distance) < reduceVerticalSpeedBelowDistance;
        }

        private Vector3 GetModelRotation()
        {
            // positionSum.y holds the vertical offset just added, plus any other contributions
            // made since the last base.Update.
            return new Vector3(-xRotAnimation.Evaluate(positionSum.y), 0, 0);
        }

        public bool HasEnemyMoved()
        {
            if (intelligentEnemy == null || intelligentEnemy.CurrentTarget == null || !intelligentEnemy.CurrentTarget.transform)
                return false;

            var position = intelligentEnemy.CurrentTarget.transform.position;

            // Compares with the position seen on the previous call, which starts at the origin,
            // and stores the new position either way.
            if (position == lastPosition)
            {
                lastPosition = position;
                return false;
            }

            lastPosition = position;
            return true;
        }
    }
}
