/*
 * Keeps a static set of registered enemies that are currently visible and answers closest-enemy
 * queries against it. Registered enemies enter and leave the set as their visibility changes. They
 * are removed and unsubscribed when their DestroyMe reports destruction. Queries use straight-line
 * distance and can exclude a given set or cap the range.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PlanetWars.Enemies {
    public static class EnemyFinder {
        /// <summary>
        /// Holds the smallest distance from the last GetClosestEnemy call. The range-limited
        /// overload reads it right after its own call, so the two must stay paired.
        /// </summary>
        private static float currentMin;
        private static HashSet<DestructibleObject> activeEnemies = new HashSet<DestructibleObject>();

        public static DestructibleObject GetClosestEnemy(Vector3 from, HashSet<DestructibleObject> exceptEnemies = null) {
            currentMin = Mathf.Infinity;

            DestructibleObject result = null;

            var set = GetSet(exceptEnemies);

            foreach (var enemy in set) {
                float distanceFromObject = Vector3.Distance(enemy.transform.position, from);

                if (distanceFromObject < currentMin) {
                    currentMin = distanceFromObject;
                    result = enemy;
                }
            }

            return result;
        }

        public static DestructibleObject GetClosestEnemy(Vector3 from, float distance, HashSet<DestructibleObject> exceptEnemies = null) {
            var res = GetClosestEnemy(from, exceptEnemies);

            if (res) {
                // A closest enemy beyond the limit gives null; for example, the nearest at 12 with
                // a limit of 10.
                res = currentMin > distance ? null : res;
            }

            return res;
        }

        public static void RegisterEnemy(DestructibleObject basicEnemy) {
            basicEnemy.OnVisibleChanged += OnVisibleChangedHandler;
            basicEnemy._DestroyMe.OnEnemyBaseDestroy += OnEnemyBaseDestroyedHandler;
        }

		public static void UnregisterEnemy(DestructibleObject basicEnemy)
		{
			basicEnemy.OnVisibleChanged -= OnVisibleChangedHandler;
			basicEnemy._DestroyMe.OnEnemyBaseDestroy -= OnEnemyBaseDestroyedHandler;
		}

        private static HashSet<DestructibleObject> GetSet(HashSet<DestructibleObject> exceptEnemies) {
            HashSet<DestructibleObject> set;

            if (exceptEnemies != null) {
                // Exclusions work on a copy so the shared set stays intact. Without exclusions,
                // the live set is iterated directly.
                set = new HashSet<DestructibleObject>(activeEnemies);
                set.ExceptWith(exceptEnemies);
            } else {
                set = activeEnemies;
            }

            return set;
        }

        private static void OnEnemyBaseDestroyedHandler(DestructibleObject basicEnemy) {
            UnregisterEnemy(basicEnemy);

            activeEnemies.Remove(basicEnemy);
        }

        private static void OnVisibleChangedHandler(StaticObject basicEnemy, bool obj) {
            if (obj) {
                // Only DestructibleObjects subscribe through RegisterEnemy, which makes these
                // casts hold.
                activeEnemies.Add((DestructibleObject) basicEnemy);
            } else {
                activeEnemies.Remove((DestructibleObject) basicEnemy);
            }
        }
    }
}
