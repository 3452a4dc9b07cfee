/*
 * Steers an enemy sideways around obstacles that the side detectors report. Each Update ramps
 * collisionFactor toward 1 while a Left or Right contact exists, and back toward 0 otherwise. It
 * then turns the enemy through the move controller by direction times that factor, and slows the
 * controller as the turn grows. Other behaviours read collisionFactor to weaken their own steering
 * while avoidance is active.
 */
using System;
using System.Collections.Generic;
using PlanetWars.Enemies;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public enum Side
    {
        Left,
        Right,
        Vertical
    }

    public class Enemy2DAvoidObstaclesSystem : EnemyBehaviour
    {
        [Header("Enemy One Axis Avoid Obstacles System")]
        [SerializeField] private float avoidingCollisionRotationSpeed;
        [NonSerialized]
        public bool detectHorizontalCollision = true;
        [NonSerialized]
        public float collisionFactor;

        protected float direction;
        protected Enemy2DMoveController moveController;
        public Dictionary<Side, CollisionData> collisions = new Dictionary<Side, CollisionData>();

        protected override void Awake()
        {
            base.Awake();
            // All three sides must exist before any detector reports, because ReportCollision and
            // RemoveCollision index the dictionary without checking.
            FillDictonary();
        }

        protected virtual void Start()
        {
            moveController = intelligentEnemy.GetEnemyBehaviour<Enemy2DMoveController>();
        }

        protected virtual void Update()
        {
            CalculateCollisionFactor();
            moveController.AddRotation(GetYRotationTranslation());

            // Example: with a speed of 90, a turn of 45 gives (90 - 45) / 90 = 0.5. A turn of 90
            // or more gives 0 or less, which is floored to 0.1 so the enemy keeps moving.
            float speedFactor = (avoidingCollisionRotationSpeed - Math.Abs(GetYRotationTranslation())) / avoidingCollisionRotationSpeed;
            moveController.speedFactor = speedFactor > 0.1f ? speedFactor : 0.1f; 
        }

        private void FillDictonary()
        {
            collisions.Add(Side.Left, new CollisionData());
            collisions.Add(Side.Right, new CollisionData());
            collisions.Add(Side.Vertical, new CollisionData());
        }

        public void ReportCollision(Side side, Collider collider, Vector3 collisionPoint)
        {
            CollisionData targetCollision = collisions[side];
            targetCollision.AddCollision(collider, collisionPoint);
        }

        public void RemoveCollision(Side side, Collider collider)
        {
            CollisionData targetCollision = collisions[side];
            targetCollision.RemoveCollision(collider);
        }

        public bool IsHorizontalCollision()
        {
            return detectHorizontalCollision && (collisions[Side.Left].CollisionPoints.Count > 0 || collisions[Side.Right].CollisionPoints.Count > 0);
        }

        private float GetYRotationTranslation()
        {
            if(IsHorizontalCollision())
                direction = FindSideWithMoreSpace();

            return direction * collisionFactor * (avoidingCollisionRotationSpeed );
        }

        private int FindSideWithMoreSpace()
        {
            int direction = 0;

            if(collisions[Side.Left].collision && collisions[Side.Right].collision)
                direction = collisions[Side.Left].collisionTime < collisions[Side.Right].collisionTime ? 1 : -1;
            else if(collisions[Side.Left].collision)
                direction = 1;
            else if(collisions[Side.Right].collision)
                direction = -1;

            return direction;
        }

        private void CalculateCollisionFactor()
        {
            float speedFactor = Time.deltaTime;
            // Changes by one unit per second, so full strength is reached after one second of
            // contact and is released after one second without contact.
            collisionFactor += IsHorizontalCollision() ? speedFactor : -speedFactor;
            collisionFactor = Mathf.Clamp(collisionFactor, 0, 1);
        } 
    }
}
