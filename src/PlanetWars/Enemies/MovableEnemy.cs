/*
 * Base for enemies that move. Start looks up the start-move, look-at and move behaviours and
 * subscribes to the activation range. Range changes switch look-at and movement on or off, and on
 * activation also enable the start move while it is pending. StopEnemy freezes movement for a
 * given time through the freezeMove flag.
 */
using PlanetWars.Enemies.AI;
using UnityEngine;

namespace PlanetWars.Enemies
{
    public abstract class MovableEnemy : IntelligentEnemy
    {
        protected bool freezeMove;
        public Rigidbody rigidbody;

        protected EnemyStartMove enemyStartMove;
        protected Enemy2DLookAt lookAt;
        protected Enemy2DMoveController moveController;
        /// <summary>
        /// True only when a start-move behaviour exists and reports that it is ready.
        /// </summary>
        protected bool IsStarting => enemyStartMove != null && enemyStartMove.IsReadyToStart();

        protected virtual void Start()
        {
            enemyStartMove = GetEnemyBehaviour<EnemyStartMove>();
            lookAt = GetEnemyBehaviour<Enemy2DLookAt>();
            moveController = GetEnemyBehaviour<Enemy2DMoveController>();
            activationDistance.OnRangeStateChanged += OnActionValueChangedHandler;
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            activationDistance.OnRangeStateChanged -= OnActionValueChangedHandler;
        }

        protected virtual void OnActionValueChangedHandler(bool active)
        {
            EnableIfExist(lookAt, active);
            EnableIfExist(moveController, active);
            
            if (active && IsStarting)
            {
                enemyStartMove.enabled = true;
            }
        }

        /// <summary>
        /// Skips behaviours the enemy does not have.
        /// </summary>
        void EnableIfExist(EnemyBehaviour enemyBehaviour, bool state)
        {
            if (enemyBehaviour)
            {
                enemyBehaviour.enabled = state;
            }
        }

        public void StopEnemy(float time)
        {
            SetFreezeActive(true);
            // Unfreezes by method name after time seconds. Overlapping calls each schedule their
            // own unfreeze, so the earliest one ends the freeze.
            Invoke("EnableMove", time);
        }

        protected virtual void SetFreezeActive(bool enable)
        {
            freezeMove = enable;
        }

        private void EnableMove() => SetFreezeActive(false);
    }
}
