/*
 * Makes an enemy wander between random points inside a rotated box centred on its spawn position.
 * FixedUpdate decides only while block is false: it either pauses for additionalStopTime or picks
 * a new point, then sets block until an Unblock coroutine clears it. A move ends within one unit
 * of the point and is followed by a one-second wait. Taking damage while stopped starts a move at
 * once.
 */
using UnityEngine;
using System.Collections;
using PlanetWars.Enemies.AI;

namespace PlanetWars.Enemies.AI
{
    public class EnemySidestepCube : EnemyBehaviour 
    {
        [SerializeField] Vector3 rectSize;
        [SerializeField] Vector3 rectRotation;
        [SerializeField] protected AnimationCurve moveDistribution;
        [SerializeField] protected AnimationCurve rotationDistribution;
        [SerializeField] private float minDistanceToPoint;
        [SerializeField] private Vector3 shipSzie;

        [SerializeField, Range(0, 1)] private float additionalStopChance = 0.5f;
        [SerializeField] private float additionalStopTime = 3f;

        private Enemy3DMoveController enemyMoveController;
        private Vector3 localPoint;
        private Vector3 globalPoint;
        private Vector3 currentMoveStartPosition;
        private Vector3 rectSizeWithOffset = new Vector3();
        private Vector3 startPosition;
        private bool block;

        public bool StayInPlace { set; get; }

        protected void Start()
        {
            enemyMoveController = intelligentEnemy.GetEnemyBehaviour<Enemy3DMoveController>();
            intelligentEnemy.OnReceivedDamage += RecivedDamageHandler;
            startPosition = transform.position;
            SubtractShipSize();
            // Starts stopped with block false, so the first FixedUpdate makes a decision at once.
            StayInPlace = true;
        }

        protected void FixedUpdate()
        {
            if(!block)
            {
                StayInPlace = RandomStayInPlace();

                if(StayInPlace)
                    StartCoroutine(Unblock(additionalStopTime));
                else
                    ChooseDirection();

                block = true;
            }

            UpdatePosition();
            UpdateRotation();
        }

        protected void OnDestroy()
        {
            // Unsubscribes so the enemy's damage event no longer calls into this destroyed
            // component.
            intelligentEnemy.OnReceivedDamage -= RecivedDamageHandler;
        }

        private void UpdatePosition()
        {
            if(!StayInPlace)
            {
                enemyMoveController.SetPosition(globalPoint);

                if(IsPositionReached())
                {
                    StayInPlace = true;
                    StartCoroutine(Unblock(1));
                }
            }
        }

        private void UpdateRotation()
        {
            if(!StayInPlace)
            {
                Vector3 vector = Vector3.zero;
                float multiplier = rotationDistribution.Evaluate(GetProgress());
                // Rolls the mesh by the signed value from AngleDirection, weighted by
                // rotationDistribution over the progress of the move.
                vector.z = -transform.forward.AngleDirection(globalPoint - transform.position, transform.up) * multiplier;
                enemyMoveController.AddMeshRotation(vector);
            }
        }

        private bool IsPositionReached()
        {
            return Vector3.Distance(transform.position, globalPoint) < 1;
        }

        public float GetProgress()
        {
            // Fraction of the move already covered: 0 at its start and about 1 on arrival.
            return Vector3.Distance(currentMoveStartPosition, transform.position) / Vector3.Distance(globalPoint, currentMoveStartPosition);
        }

        private void RecivedDamageHandler(float damage)
        {
            if(StayInPlace)
            {
                // Cancels any pending Unblock so it cannot clear block while this move is under
                // way; block is cleared only by the wait that follows arrival.
                StopAllCoroutines();
                ChooseDirection();
                StayInPlace = false;
            }
        }

        private IEnumerator Unblock(float time)
        {
            yield return new WaitForSeconds(time);
            block = false;
        }

        private void SubtractShipSize()
        {
            // Shrinks every box dimension by the ship's largest dimension, floored at 0. For
            // example, rectSize (40, 10, 30) and a ship of (4, 2, 6) give (34, 4, 24).
            float maxShipSize = Mathf.Max(shipSzie.x, shipSzie.y, shipSzie.z);

            for(int i = 0; i < 3; i++)
            {
                float result = rectSize[i] - maxShipSize;
                rectSizeWithOffset[i] = Mathf.Clamp(result, 0, float.PositiveInfinity);
            }
        }

        private void ChooseDirection()
        {
            // Tries up to five points to find one farther than minDistanceToPoint; if none
            // qualifies, the last point is kept.
            for(int i = 0; i < 5; i++)
            {
                localPoint.x = Random.Range(-rectSizeWithOffset.x / 2, rectSizeWithOffset.x / 2);
                localPoint.y = Random.Range(-rectSizeWithOffset.y / 2, rectSizeWithOffset.y / 2);
                localPoint.z = Random.Range(-rectSizeWithOffset.z / 2, rectSizeWithOffset.z / 2);
                // Samples lie within half of each shrunk dimension, e.g. x in -17..17 for a width
                // of 34, and are rotated by rectRotation before being offset from the spawn
                // position.
                localPoint = localPoint.RotatePointAroundCenter(rectRotation);
                globalPoint = localPoint + this.startPosition;
                float distance = Vector3.Distance(transform.position, globalPoint);

                if (distance > minDistanceToPoint)
                    break;
            }

            currentMoveStartPosition = transform.position;
        }

        private bool RandomStayInPlace()
        {
            float value = Random.Range(0f, 1f);
            // An additionalStopChance of 0.5 makes about half of the decisions a pause.
            return value < additionalStopChance;
        }
    }
}
