/*
 * Marker component holding an EnemyStartMove module reference that is set in the Inspector.
 */
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class EnemyStartPoint : MonoBehaviour {
        public EnemyStartMove startModule;
    }
}
