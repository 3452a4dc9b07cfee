/*
 * An air enemy that launches a wave the first time its attack range reports the target in range. A
 * coroutine instantiates enemiesCount copies of enemyPrefab at the cruiser's own position and
 * rotation, spawnDelay seconds apart. Each copy's EnemyStartMove receives startPosition as the
 * local point to fly to.
 */
using System.Collections;
using UnityEngine;

namespace PlanetWars.Enemies.AI {
    public class Cruiser : AirForces {
        [SerializeField]
        private GameObject enemyPrefab;

        [SerializeField]
        private int enemiesCount;

        [SerializeField]
        private float spawnDelay;

        [SerializeField]
        private Vector3 startPosition;

        private bool spawned;

        protected override void Start() {
            base.Start();

            atackDistance.OnRangeStateChanged += OnActiveActionValueChangedHandler;
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            atackDistance.OnRangeStateChanged -= OnActiveActionValueChangedHandler;
        }

        private void OnActiveActionValueChangedHandler(bool active) {
            if(active && !spawned) {
                StartCoroutine(SpawnEnemies());
                // Setting the flag right away means later range changes never start a second wave,
                // even after the coroutine has finished.
                spawned = true;
            }
        }

        private IEnumerator SpawnEnemies() {
            for(int i = 0; i < enemiesCount; i++) {
                CreateEnemy();
                yield return new WaitForSeconds(spawnDelay);
            }
        }

        private void CreateEnemy() {
            GameObject newEnemy = Instantiate(enemyPrefab, transform.position, transform.rotation);
            IntelligentEnemy intelligentEnemy = newEnemy.GetComponent<IntelligentEnemy>();

            EnemyStartMove enemyStartMove = intelligentEnemy.GetEnemyBehaviour<EnemyStartMove>();
            // This is assigned after Instantiate, so EnemyStartMove's Start, which runs later,
            // sees the new value. Its Awake has already run using the prefab's value.
            enemyStartMove.localPointPosition = startPosition;
        }
    }
}
