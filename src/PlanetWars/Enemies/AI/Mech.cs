/*
 * Ground enemy that mirrors the inherited move state into the Animator's Move flag. Its score is
 * the global mech value times the tier multiplier, rounded.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class Mech : GroundForces {
        [SerializeField] protected Animator animator;

        private bool moving;

        public Mech() {
            
        }

        protected override void Update() {
            base.Update();

            // The moving flag makes the Animator parameter change only when the state changes, not
            // every frame.
            if (currentState == MoveState.Move && !moving) {
                moving = true;
                animator.SetBool("Move", true);
            } else if (currentState == MoveState.Stop && moving) {
                moving = false;
                animator.SetBool("Move", false);
            }
        }

        protected override void GetScoreValue() {
            scoreValue = Mathf.RoundToInt(DataCenter.globalScoreValues.Get.mechValue * ScoreMultipler());
        }
    }
}
