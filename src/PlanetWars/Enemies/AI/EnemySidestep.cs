/*
 * Makes a damaged enemy dodge sideways. A hit taken while idle and enabled starts a sidestep in a
 * random direction. Update then advances progress over moveTime seconds and, each frame, gives
 * Enemy3DMoveController a position delta shaped by moveDistribution and a mesh tilt shaped by
 * rotationDistribution, until the sidestep resets. Start must run first so the damage handler is
 * subscribed and the controller is fetched.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class EnemySidestep : EnemyBehaviour
    {
        [SerializeField] protected float moveTime = 1f;
        [SerializeField] protected float moveStep = 1f;
        /// <summary>
        /// Limit on the net number of steps away from the start position, tracked in posOffset.
        /// </summary>
        [SerializeField] protected int maxOffset = 1;
        [SerializeField] protected AnimationCurve moveDistribution;
        [SerializeField] protected AnimationCurve rotationDistribution;

        private Enemy3DMoveController enemyMoveController;

        private float progress;
        private float prevMoved;
        private int sideStepDirection;
        private int posOffset;
        private bool move;

        protected void Start()
        {
            intelligentEnemy.OnReceivedDamage += RecivedDamageHandler;
            enemyMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy3DMoveController>();
        }

        protected void OnDestroy()
        {
            intelligentEnemy.OnReceivedDamage -= RecivedDamageHandler;
        }

        protected void Update()
        {
            if (move)
            {
                // When progress reaches 1 the sidestep resets, so both calls below return zero on
                // that frame.
                if (progress < 1f)
                    progress += Time.deltaTime / moveTime;
                else
                    ResetSidestep();

                enemyMoveController.AddPosition(GetPositionTranslation());
                enemyMoveController.AddMeshRotation(GetMeshRotationTranslation());
            }
        }

        public Vector3 GetPositionTranslation()
        {
            var newPosition = Vector3.zero;

            if (move)
            {
                var movedStep = moveDistribution.Evaluate(progress);
                var currentMoved = moveStep * movedStep;

                // Returns only the change since the last call. With moveStep 1, a curve value of
                // 0.5 and prevMoved 0.2, it moves 0.3 units, so the frames add up to moveStep
                // times the curve value.
                newPosition = Vector3.left * sideStepDirection * (currentMoved - prevMoved);
                prevMoved = currentMoved;
            }

            return newPosition;
        }

        public Vector3 GetMeshRotationTranslation()
        {
            var newRotation = Vector3.zero;

            if (move)
            {
                // The tilt is absolute, not a delta: up to 45 degrees about z, scaled by the curve
                // value and signed by the direction.
                newRotation.z = 45 * sideStepDirection * rotationDistribution.Evaluate(progress);
            }

            return newRotation;
        }

        private Vector3 GetEnemyNewPosition()
        {
            var movedStep = moveDistribution.Evaluate(progress);
            var currentMoved = moveStep * movedStep;

            Vector3 newPosition = Vector3.left * sideStepDirection * (currentMoved - prevMoved);

            prevMoved = currentMoved;

            return newPosition;
        }

        private Vector3 GetEnemyModelNewRotation()
        {
            var newRotation = Vector3.zero;

            newRotation.z = 45 * sideStepDirection * rotationDistribution.Evaluate(progress);

            return newRotation;
        }

        private void RecivedDamageHandler(float damage)
        {
            // Hits taken during a sidestep, or while the component is disabled, start nothing.
            if (!move && enabled)
            {
                move = true;

                ChooseDirection();
            }
        }

        private void ChooseDirection()
        {
            var rnd = UnityEngine.Random.Range(0, 2);
            var dir = rnd == 0 ? 1 : -1;

            // Flips the random pick if it would pass maxOffset. With maxOffset 1 and posOffset 1,
            // a pick of +1 becomes -1, leaving posOffset at 0.
            if (Mathf.Abs(posOffset + dir) > maxOffset)
            {
                dir = -dir;
            }

            posOffset += dir;
            sideStepDirection = dir;
        }

        private void ResetSidestep()
        {
            // posOffset is kept so that later sidesteps stay within maxOffset.
            progress = 0f;
            prevMoved = 0f;
            move = false;
        }
    }
}
