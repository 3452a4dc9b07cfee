/*
 * Moves a ground enemy in step with its feet. StartFootMove and StopFootMove mark a foot index as
 * moving or not. Every frame, the amount each moving foot has shifted since its move began is
 * added to the enemy's position through the base controller. Foot tracking is cleared whenever the
 * GroundForces stop-position state changes, and nothing is added once positionReached is true.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class EnemyMoveAccordingAnimation : Enemy2DMoveController {
        public Transform[] foots;

        [NonSerialized]
        protected GroundForces intelligentEnemy;
        private bool[] move;
        private Vector3[] posInFirstMove;
        private int curentMove;

        protected override void Awake() {
            base.Awake();

            move = new bool[foots.Length];
            posInFirstMove = new Vector3[foots.Length];

            // Recasts the base field to GroundForces and hides it under the same name. The cast
            // throws if the enemy is not GroundForces.
            intelligentEnemy = (GroundForces) base.intelligentEnemy;
        }

        protected void Start() {
            intelligentEnemy.OnStopPositionStateChanged += StopPositionStateChangedHandler;
        }

        protected void OnDestroy() {
            // This Unity null check covers the case where the enemy was destroyed before this
            // component.
            if(intelligentEnemy) {
                intelligentEnemy.OnStopPositionStateChanged -= StopPositionStateChangedHandler;
            }
        }

        protected override void Update() {
            // speed becomes the reciprocal of the frame time, for example 50 for a 0.02 s frame,
            // and falls back to 1 when deltaTime is 0.
            speed = Time.deltaTime > 0 ? 1f / Time.deltaTime : 1;

            base.Update();

            Vector3 footMove = GetFootMove();
            AddPosition(footMove);
        }

        private void StopPositionStateChangedHandler(bool obj) {
            for(int i = 0; i < move.Length; i++) {
                move[i] = false;
            }
        }

        public void StartFootMove(int footId) {
            posInFirstMove[footId] = foots[footId].position;
            move[footId] = true;
        }

        public void StopFootMove(int footId) {
            move[footId] = false;
        }

        private Vector3 GetFootMove() {
            Vector3 ret = new Vector3();

            if(!intelligentEnemy.positionReached) {
                for(int i = 0; i < foots.Length; i++) {
                    if(move[i]) {
                        // Each moving foot adds the vector from its current position back to where
                        // its move started. A foot now 0.3 units behind its start pushes the enemy
                        // 0.3 units forward.
                        ret = ret + (posInFirstMove[i] - foots[i].position);
                    }
                }
            }
            return ret;
        }
    }
}
