/*
 * Static registry of transforms that enemies can target. Because it is a HashSet, adding a
 * transform twice keeps one entry, and removing one that is absent does nothing. GetTarget scans
 * every entry and returns the nearest as a new Target with its distance, or null when the registry
 * is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlanetWars.Enemies.Targeting {
    public static class EnemyTargetingSystem {
        /// <summary>
        /// Being static, the set is shared by all enemies, and entries stay until they are removed.
        /// </summary>
        private static HashSet<Transform> targets = new HashSet<Transform>();

        public static void AddEnemyTarget(Transform target) {
            targets.Add(target);
        }

        public static void RemoveEnemyTarget(Transform target) {
            targets.Remove(target);
        }

        public static Target GetTarget(Vector3 enemyPosition) {
            Target nearestTarget = null;

            foreach(Transform tr in targets) {
                float distance = Vector3.Distance(enemyPosition, tr.position);

                // The strict comparison keeps the first-seen target on ties. HashSet order is not
                // defined, so which of two equally distant targets wins is not fixed.
                if(nearestTarget == null || nearestTarget.distance > distance) {
                    nearestTarget = new Target(tr, distance);
                }
            }

            return nearestTarget;
        }
    }
}
