/*
 * Trigger sensor for one side of an enemy. Each instance has one Side and passes trigger enters
 * and exits to the enemy's Enemy2DAvoidObstaclesSystem, which keeps a CollisionData for each side.
 * Start must run before any trigger event, because both handlers use the avoidance reference that
 * Start fetches.
 */
using System.Linq;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class CollisionDetector : MonoBehaviour
    {
        [SerializeField] private IntelligentEnemy intelligentEnemy;
        [SerializeField] private string[] ignoreTags;
        [SerializeField] private Collider collider;
        public Side side;

        private Enemy2DAvoidObstaclesSystem avoidObstaclesSystem;

        protected void Start()
        {
            avoidObstaclesSystem = intelligentEnemy.GetEnemyBehaviour<Enemy2DAvoidObstaclesSystem>();
        }

        private void OnTriggerEnter(Collider collider)
        {
            if(ItsNotMyCollider(collider) && !Ignore(collider))
            {
                // Takes the point on this detector's bounds nearest the other collider's origin
                // and makes it local, so the avoidance code can read its sign; for example, y > 0
                // means the contact is above.
                var collisionPoint = this.collider.ClosestPointOnBounds(collider.transform.position);
                collisionPoint = transform.InverseTransformPoint(collisionPoint);
                avoidObstaclesSystem.ReportCollision(side, collider, collisionPoint);
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            avoidObstaclesSystem.RemoveCollision(side, collider);
        }

        private bool ItsNotMyCollider(Collider collider)
        {
            return collider.gameObject != avoidObstaclesSystem.gameObject;
        }

        private bool Ignore(Collider collider)
        {
            return ignoreTags.Any(x => x == collider.tag);
        }
    }
}
