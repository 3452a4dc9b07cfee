/*
 * Each Update runs the base yaw avoidance first. It then adds a mesh roll and a vertical offset to
 * the Enemy3DMoveController, whose AddPosition keeps the y component. Vertical contacts are judged
 * by the sign of their detector-local y.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    /// <summary>
    /// Adds vertical dodging to the 2D avoidance, and rolls the mesh while it turns sideways.
    /// </summary>
    public class Enemy3DAvoidObstaclesSystem : Enemy2DAvoidObstaclesSystem
    {
        [Header("Enemy 3D Avoid Obstacles System")]
        [Range(0, 1)]
        public float verticalSpeed = 0.5f;
        [NonSerialized]
        public bool detectVerticalCollision = true;
        [NonSerialized]
        public float verticalDirection;
        [NonSerialized]
        protected Enemy3DMoveController enemyMoveController;

        protected override void Start()
        {
            base.Start();
            enemyMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy3DMoveController>();
        }

        protected override void Update()
        {
            base.Update();
            enemyMoveController.AddMeshRotation(GetMeshRotation());
            enemyMoveController.AddPosition(GetVerticalPositionTranslation());
        }

        private Vector3 GetMeshRotation()
        {
            if(IsHorizontalCollision())
                return new Vector3(0, 0, -direction * collisionFactor);
            else
                return Vector3.zero;
        }

        public Vector3 GetVerticalPositionTranslation()
        {
            // verticalSpeed is limited to 0..1 in the Inspector, so the offset's y is at most 1 in
            // size.
            return GetVerticalDirection() * verticalSpeed;
        }

        private Vector3 GetVerticalDirection()
        {
            Vector3 verticalDirection = Vector3.zero;
            bool thereIsObstacleAbovePlane = ThereIsObstacleAbovePlane();
            bool thereIsObstacleUnderPlane = ThereIsObstacleUnderPlane();

            // Moves away from contacts that lie on one side only; contacts both above and below,
            // or none at all, give no vertical movement.
            if(thereIsObstacleAbovePlane && !thereIsObstacleUnderPlane)
                verticalDirection.y = -1;
            else if(!thereIsObstacleAbovePlane && thereIsObstacleUnderPlane)
                verticalDirection.y = 1;

            return verticalDirection;
        }

        private bool ThereIsObstacleAbovePlane()
        {
            // Points are local to the detector, so y > 0 means the contact lies above it.
            return detectVerticalCollision && collisions[Side.Vertical].CollisionPoints.Any(x => x.Value.y > 0);
        }

        private bool ThereIsObstacleUnderPlane()
        {
            return detectVerticalCollision && collisions[Side.Vertical].CollisionPoints.Any(x => x.Value.y < 0);
        }
    }
}
