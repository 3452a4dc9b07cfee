/*
 * Records, for one side of an enemy, the colliders currently in contact and each one's
 * detector-local contact point.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace PlanetWars.Enemies
{
    public class CollisionData
    {
        public float collisionTime;
        public float closestColliderDistance;

        private Dictionary<Collider, Vector3> collisionPoints = new Dictionary<Collider, Vector3>();
        public Dictionary<Collider, Vector3> CollisionPoints {
            get {
                // Colliders that were destroyed compare equal to null and are dropped; the pruned
                // copy then replaces the stored dictionary.
                collisionPoints = collisionPoints.Where(x => x.Key != null).ToDictionary(x => x.Key, y => y.Value); 
                return collisionPoints;
            }
        }

        public bool collision {
            get {
                // Reads the stored dictionary without pruning, so destroyed colliders still count
                // until CollisionPoints is next read.
                return collisionPoints.Count != 0;
            }
        }

        public void AddCollision(Collider collider, Vector3 collisionPoint)
        {
            if(!collisionPoints.ContainsKey(collider))
            {
                collisionPoints.Add(collider, collisionPoint);
                // A repeated enter keeps the first point. collisionTime takes the frame's
                // deltaTime only when a new collider is added.
                collisionTime = Time.deltaTime;
            }
        }
        public void RemoveCollision(Collider collider)
        {
            if(collisionPoints.ContainsKey(collider))
            {
                collisionPoints.Remove(collider);
            }
        }
    }
}
