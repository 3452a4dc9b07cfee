/*
 * Component that only stores a DestructibleObject reference set in the Inspector.
 */
using UnityEngine;

namespace PlanetWars.Enemies {
    public class EnemyBasePointer : MonoBehaviour {
        public DestructibleObject enemyBase;
    }
}
