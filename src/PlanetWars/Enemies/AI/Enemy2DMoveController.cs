/*
 * Moves and turns an enemy from offsets that other behaviours accumulate during a frame. Update
 * applies the sums once and then clears them, so anything added after this Update runs takes
 * effect on the next frame. The 2D version keeps the enemy at its current height.
 */
using System;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Enemy2DMoveController : EnemyBehaviour
    {
        [NonSerialized]
        public bool horizontalMovement = true; 
        public bool WithPositionLerp;

        [NonSerialized]
        public float speedFactor = 1;
        public float speed = 20;
        public float lerpSpeed = 1;

        protected Vector3 positionSum = Vector3.zero;
        protected Vector3 rotationSum = Vector3.zero;

        public Vector3 MoveDirection { get; private set; }
        public Vector3 LastRotation { get; private set; }

        protected virtual void Update()
        {
            UpdatePosition();
            UpdateRotation();
        }

        public virtual void AddPosition(Vector3 offset)
        {
            offset.y = 0f;
            positionSum += offset;
        }

        public virtual void SetPosition(Vector3 newPosition)
        {
            newPosition.y = transform.position.y;
            // With WithPositionLerp set, each call covers only the fraction Time.deltaTime *
            // lerpSpeed of the remaining way.
            Vector3 position = WithPositionLerp ? Vector3.Lerp(transform.position, newPosition, Time.deltaTime * lerpSpeed) : newPosition;
            transform.position = position;
        }

        public void AddRotation(float yRotation)
        {
            rotationSum += new Vector3(0, yRotation, 0);
        }

        public void SetRotation(Quaternion rotation)
        {
            transform.rotation = rotation;
        }

        private void UpdatePosition()
        {
            // Lerping toward the summed offset smooths changes in heading and speed; without it,
            // the sum is used directly.
            MoveDirection = WithPositionLerp ? Vector3.Lerp(MoveDirection, positionSum, Time.deltaTime * lerpSpeed): positionSum;
            transform.Translate(MoveDirection * speed * speedFactor * Time.deltaTime, Space.World);
            positionSum = Vector3.zero;
        }

        private void UpdateRotation()
        {
            // The result is mostly the new sum. With fixedDeltaTime 0.02 the weight is 0.08, so a
            // sum of 10 and a previous value of 0 give 9.2 degrees per second.
            LastRotation = Vector3.Lerp(rotationSum, LastRotation, Time.fixedDeltaTime * 4);
            transform.Rotate(LastRotation * Time.deltaTime);
            rotationSum = Vector3.zero;
        }
    }
}
