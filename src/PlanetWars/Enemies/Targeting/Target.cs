/*
 * A snapshot of a target transform and its distance from the position passed to GetTarget. The
 * distance is not updated as things move.
 */
using UnityEngine;

namespace PlanetWars.Enemies.Targeting {
    public class Target {
        public Transform transform;
        public float distance;

        public Target(Transform transform, float distance) {
            this.transform = transform;
            this.distance = distance;
        }
    }
}
