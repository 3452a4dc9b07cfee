/*
 * Controls a ground enemy's stop-and-go movement each frame. It stops when the target is within
 * stop distance, when a subclass blocks movement, or when movement is frozen; otherwise it moves
 * at its starting speed with look-at enabled. Crossing the stop distance in either direction
 * raises OnStopPositionStateChanged. The move, avoidance and look-at behaviours are fetched in
 * Start from those registered on the enemy.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public abstract class GroundForces : MovableEnemy {
        public Action<bool> OnStopPositionStateChanged = a => { };
        [SerializeField] private float stopDistance;
        [NonSerialized] public bool positionReached;

        private float tempStopDistance;
        private float startSpeed;

        protected MoveState currentState;
        protected MoveState nextState;

        private Enemy2DAvoidObstaclesSystem enemy2DAvoidObstaclesSystem;
        private Enemy2DMoveController enemy2DMoveController;
        private Enemy2DLookAt enemy2DLookAt;

        protected GroundForces() {

		}

        protected override void Start() {
            base.Start();

            enemy2DAvoidObstaclesSystem = GetEnemyBehaviour<Enemy2DAvoidObstaclesSystem>();
            enemy2DMoveController = GetEnemyBehaviour<Enemy2DMoveController>();
            enemy2DLookAt = GetEnemyBehaviour<Enemy2DLookAt>();

            startSpeed = enemy2DMoveController.speed;
        }

        protected override void Update() {
			base.Update();

            // The distance check runs first and always updates positionReached; BlockMove is
            // consulted only when the target is not yet reached.
            if (HorizontalDistanceIsReached() || BlockMove()) {
                nextState = MoveState.Stop;
            } else {
                nextState = MoveState.Move;
            }

			// Freezing overrides the chosen state, but nextState is still computed, so the
			// stop-position event keeps firing.
			if (freezeMove) {
				currentState = MoveState.Stop;
			} else {
				currentState = nextState;
			}

            switch (currentState) {
                case MoveState.Move:
                    enemy2DLookAt.enabled = true;
                    enemy2DMoveController.speed = startSpeed;
                    break;

                case MoveState.Stop:
                    enemy2DMoveController.speed = 0;
                    enemy2DLookAt.enabled = false;
                    break;
            }
        }

        protected virtual bool BlockMove() {
            return false;
        }

        protected override void OnActionValueChangedHandler(bool active) {
            base.OnActionValueChangedHandler(active);
            if (IsStarting) {
		        return;
		    }

            // Activation toggles movement and obstacle avoidance, and during start-up they are
            // left as they are.
            enemy2DMoveController.enabled = active;
            enemy2DAvoidObstaclesSystem.enabled = active;
        }

        private bool HorizontalDistanceIsReached() {
            // Without a target, the enemy counts as having reached its position and stops.
            bool distanceReached = CurrentTarget != null ? (CurrentTarget.distance < tempStopDistance) : true;

            if (distanceReached != positionReached) {
                OnStopPositionStateChanged(distanceReached);
                positionReached = distanceReached;
            }

            // Once stopped, the threshold grows by 5%, so the enemy only restarts farther out. For
            // example, with stopDistance 10 it stops under 10 and moves again at 10.5 or more. The
            // new threshold applies from the next frame, and since it starts at 0 the first check
            // with a target is never reached.
            tempStopDistance = (positionReached ? stopDistance * 1.05f : stopDistance);

            return positionReached;
        }

        protected enum MoveState {
            Move, Stop
        }
    }
}
