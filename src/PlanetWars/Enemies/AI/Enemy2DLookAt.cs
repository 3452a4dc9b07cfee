/*
 * Turns an enemy toward the current enemy target, a fixed point or a Transform. Each FixedUpdate
 * builds the direction to that target, flattened to the horizontal plane unless Is3D is set. It
 * slerps the current rotation toward that direction and passes the result to the move controller's
 * SetRotation. The slerp step grows while the target stays still and shrinks with the avoidance
 * system's collisionFactor, so avoidance can override the look-at.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Enemy2DLookAt : EnemyBehaviour
    {
        private enum LookAt
        {
            Player, Point, Transform
        }

        [NonSerialized]
        public float distanceToPoint;

        protected Enemy2DAvoidObstaclesSystem enemyAvoidObstaclesSystem;
        protected Enemy2DMoveController moveController;
        protected Quaternion rotationDifference;

        private Transform lookAtTransfrom;
        private Vector3 lookAtPoint;
        private float lerpSpeed;
        private LookAt lookAt;
        private Vector3 lastLookAtPoint;

        public float lookAtSpeed = 1;
        [NonSerialized]
        public float yAngle = 180;
        private float expiration = 1;

        protected virtual bool Is3D {
            get {
                return false;
            }
        }

        public Vector3 LookAtPoint 
        {
            get 
            {
                switch (lookAt) 
                {
                    case LookAt.Player:

                        if(intelligentEnemy.CurrentTarget != null)
                            return intelligentEnemy.CurrentTarget.transform.position;
                        else
                            return Vector3.zero;

                    case LookAt.Point:
                        return lookAtPoint;
                    case LookAt.Transform:
                        return lookAtTransfrom.position;
                    default:
                        return Vector3.zero;
                }
            }
        }

        protected virtual void Start()
        {
            enemyAvoidObstaclesSystem = intelligentEnemy.GetEnemyBehaviour<Enemy2DAvoidObstaclesSystem>();
            moveController = intelligentEnemy.GetEnemyBehaviour<Enemy2DMoveController>();
        }

        protected virtual void FixedUpdate()
        {
            Vector3 directionToPoint = GetVectorToPlayer();
            Quaternion targetDirection = Quaternion.LookRotation(directionToPoint);
            Quaternion newRotation = Quaternion.Slerp(transform.rotation, targetDirection, GetLerpSpeed());
            // Holds the rotation this step applies, relative to the current rotation;
            // Enemy3DLookAt turns it into a mesh roll.
            rotationDifference = Quaternion.Inverse(transform.rotation) * newRotation;

            // Measured before this step's turn is applied.
            yAngle = Quaternion.Angle(transform.rotation, targetDirection);
            distanceToPoint = Vector3.Distance(transform.position, LookAtPoint);
            // Runs after GetLerpSpeed, so each step uses the expiration computed on the previous
            // step.
            ManageExpiration();

            lastLookAtPoint = LookAtPoint;

            moveController.SetRotation(newRotation);
        }

        private float GetLerpSpeed()
        {
            float result = Time.fixedDeltaTime * lookAtSpeed * expiration;
            // While the target point is unchanged and no avoidance is active, t accumulates. With
            // fixedDeltaTime 0.02 and lookAtSpeed 1 it goes 0.02, 0.04, 0.06, so the turn speeds
            // up until it completes. Any target movement or avoidance resets t to a single step.
            if(LookAtPoint == lastLookAtPoint && expiration == 1)
                lerpSpeed += result;
            else
                lerpSpeed = result;

            return lerpSpeed;
        }

        private void ManageExpiration()
        {
            if(enemyAvoidObstaclesSystem != null)
                expiration = 1 - enemyAvoidObstaclesSystem.collisionFactor;
        }

        public void LookAtPlayer()
        {
            lookAt = LookAt.Player;
        }

        public void SetLookAtPoint(Vector3 point)
        {
            lookAtPoint = point;
            lookAt = LookAt.Point;
        }

        public void SetLookAtPoint(Transform transform)
        {
            lookAtTransfrom = transform;
            lookAt = LookAt.Transform;
        }

        public bool IsLookingOnPlayer()
        {
            return lookAt == LookAt.Player;
        }

        private Vector3 GetVectorToPlayer()
        {
            Vector3 directionToPoint = LookAtPoint - transform.position;

            if(!Is3D)
                directionToPoint.y = 0;

            return directionToPoint;
        }
    }
}
