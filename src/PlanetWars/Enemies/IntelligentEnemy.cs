/*
 * Base for enemies with a target and behaviours. Each frame it takes the current target from
 * EnemyTargetingSystem and checks it against the activation and attack ranges. With tiers enabled,
 * Awake takes Hp and both ranges from the tier database. Behaviours register through
 * AddEnemyBehaviour and are looked up by type. Player death disables the enemy and all its
 * behaviours, and player spawn re-enables only the enemy.
 */
using System;
using System.Collections.Generic;
using PlanetWars.Enemies.AI;
using PlanetWars.Enemies.Targeting;
using PlanetWars.Player;
using UnityEngine;

namespace PlanetWars.Enemies {
    public abstract class IntelligentEnemy : DestructibleObject {
        private Target currentTarget;
        public Target CurrentTarget {
            get {
                // The getter refetches only when nothing is stored or the stored target's
                // transform is gone. Update replaces it every frame anyway.
                if (currentTarget == null || currentTarget.transform == null) {
                    currentTarget = EnemyTargetingSystem.GetTarget(transform.position);
                }
                return currentTarget;
            }
        }

        public ActionRange activationDistance;
        public ActionRange atackDistance;

        public bool showInTierTool = true; // will be used in the tooling to display this enemy or hide it if disabled

        public Dictionary<Type, EnemyBehaviour> enemyBehaviours = new Dictionary<Type, EnemyBehaviour>();

        protected IntelligentEnemy() {

		}

        protected override void Awake() {
            base.Awake();

            if (useTiers) {
                Hp = DataCenter.tiersDatabase.Get.enemiesTiers[tierId].Hp;
                activationDistance.distance = DataCenter.tiersDatabase.Get.enemiesTiers[tierId].activationDistance;
                // The attack range is a fraction of the activation range; for example, 100 with
                // attackPercent 0.4 gives 40.
                atackDistance.distance = DataCenter.tiersDatabase.Get.enemiesTiers[tierId].activationDistance * DataCenter.tiersDatabase.Get.enemiesTiers[tierId].attackPercent;
            }

            PlayerHpManager.OnPlayerDead += HandlePlayerDeath;
            PlayerHpManager.OnPlayerSpawned += OnPlayerSpawned;
        }

        protected override void OnDestroy() {
            base.OnDestroy();

            PlayerHpManager.OnPlayerDead -= HandlePlayerDeath;
            PlayerHpManager.OnPlayerSpawned -= OnPlayerSpawned;
        }

        private void OnPlayerSpawned() {
            // Only the enemy itself is re-enabled here; its behaviours stay disabled.
            enabled = true;
        }

        private void HandlePlayerDeath() {
            enabled = false;
            foreach (var enemyBehaviour in enemyBehaviours) {
                enemyBehaviour.Value.enabled = false;
            }

            activationDistance.CheckRangeToTarget(null);
            atackDistance.CheckRangeToTarget(null);
        }

        public void AddEnemyBehaviour(EnemyBehaviour enemyBehaviour) {
            Type t = enemyBehaviour.GetType();

            // Behaviours start disabled when added.
            enemyBehaviour.enabled = false;

            // Registers the behaviour under its own type and every base type down to, but not
            // including, EnemyBehaviour. The first behaviour added for a key keeps it, so two
            // behaviours sharing a base leave that base mapped to the earlier one.
            for (Type allBases = t; allBases != typeof(EnemyBehaviour); allBases = allBases.BaseType) {
                if (!enemyBehaviours.ContainsKey(allBases)) {
                    enemyBehaviours.Add(allBases, enemyBehaviour);
                }
            }
        }

        public T GetEnemyBehaviour<T>() where T : EnemyBehaviour {
            T resultBehaviour = null;

            // The lookup uses the exact key, so it finds a behaviour by its own type or any
            // registered base type. A missing type gives null.
            if (enemyBehaviours.ContainsKey(typeof(T))) {
                resultBehaviour = (T) enemyBehaviours[typeof(T)];
            }

            return resultBehaviour;
        }

        protected virtual void Update() {
            currentTarget = EnemyTargetingSystem.GetTarget(transform.position);

            activationDistance.CheckRangeToTarget(CurrentTarget);
            atackDistance.CheckRangeToTarget(CurrentTarget);
        }
    }
}
