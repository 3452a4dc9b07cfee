/*
 * Flies a newly spawned enemy to a point given in its own local axes before normal behaviour takes
 * over. Awake makes a non-kinematic rigidbody kinematic while IsReadyToStart holds. Start converts
 * localPointPosition into a world point and aims Enemy2DLookAt at it. Update steers toward that
 * point through Enemy2DMoveController until it is within 20 units. ReachPoint then restores
 * physics, looks at the player, disables this component and raises OnReachedPoint.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class EnemyStartMove : EnemyBehaviour {
        /// <summary>
        /// Starting with an empty delegate lets ReachPoint invoke it without a null check.
        /// </summary>
        public Action OnReachedPoint = () => { };
        public Vector3 localPointPosition;

        private Vector3 globalPointPosition;

        private bool positionReached;
        private bool angelReached;
        private bool startComplited;
        private bool isKinematicOnStart;

        private Enemy2DLookAt enemyLookAt;
        private Enemy2DMoveController enemy2DMoveController;
        private MovableEnemy movableEnemy;

        protected override void Awake() {
            base.Awake();
            movableEnemy = (MovableEnemy) intelligentEnemy;
            // The original setting is remembered so ReachPoint re-enables physics only for bodies
            // that started out non-kinematic.
            isKinematicOnStart = movableEnemy.rigidbody.isKinematic;
            if(!isKinematicOnStart)
                movableEnemy.rigidbody.isKinematic = IsReadyToStart();
        }

        private void Start() {
            enemyLookAt = intelligentEnemy.GetEnemyBehaviour<Enemy2DLookAt>();
            enemy2DMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy2DMoveController>();

            if(IsReadyToStart()) {
                globalPointPosition = CalculatePointToGlobalPosition();
                enemyLookAt.SetLookAtPoint(globalPointPosition);
            }
        }

        protected virtual void Update() {
            if(IsPositionReached()) {
                ReachPoint();
                return;
            }

            UpdatePosition();
        }

        /// <summary>
        /// Hands control back: look at the player, restore physics, replay the activation range
        /// state so behaviour gated on it catches up, disable this component, then tell the
        /// subscribers.
        /// </summary>
        private void ReachPoint() {
            startComplited = true;
            enemyLookAt.LookAtPlayer();

            if(!isKinematicOnStart)
                movableEnemy.rigidbody.isKinematic = false;

            intelligentEnemy.activationDistance.OnRangeStateChanged(intelligentEnemy.activationDistance.InRange);
            enabled = false;
            OnReachedPoint();
        }

        private void UpdatePosition() {
            Vector3 updatedPosition = Vector3.zero;
            Vector3 posDir = (globalPointPosition - transform.position);
            float yAbsPosDir = Mathf.Abs(posDir.y);

            if(yAbsPosDir != 0) {
                int direction = posDir.y > 0 ? 1 : -1;
                // The size of the vertical step comes from the remaining height, passed to
                // MathExtensions.Scale with the ranges 0..|localPointPosition.y| and 0.1..1. Its
                // sign depends on whether the point is above or below.
                float yFactor = MathExtensions.Scale(Mathf.Abs(posDir.y), 0, Mathf.Abs(localPointPosition.y), 0.1f, 1);

                updatedPosition.y = direction * yFactor;
            }

            // Both flags latch once set. Forward motion begins only after yAngle drops below 5 and
            // the height gap is under 1 unit.
            if(!angelReached && enemyLookAt.yAngle < 5)
                angelReached = true;

            if(!positionReached && Mathf.Abs(posDir.y) < 1)
                positionReached = true;

            if(angelReached && positionReached)
                updatedPosition = updatedPosition + transform.forward;

            enemy2DMoveController.AddPosition(updatedPosition);
        }

        private bool IsPositionReached() {
            // Arrival means a full 3D distance under 20 units, checked before each step.
            return Vector3.Distance(transform.position, globalPointPosition) < 20;
        }

        private bool IsStartPointSet() {
            return Vector3.Distance(transform.position, globalPointPosition) < 20;
        }

        public bool IsReadyToStart() {
            return localPointPosition != Vector3.zero && !startComplited;
        }

        public Vector3 CalculatePointToGlobalPosition() {
            Vector3 result = new Vector3();
            // The offset is built from the enemy's right, up and forward axes as they are when
            // Start runs. For example, local (0, 10, 100) means 10 up and 100 ahead.
            result = result + transform.right * localPointPosition.x;
            result = result + transform.up * localPointPosition.y;
            result = result + transform.forward * localPointPosition.z;

            return transform.position + result;
        }
    }
}
