/*
 * Base for anything that can be damaged and destroyed. It holds hit points, applies damage through
 * an optional shield and an artifact multiplier, and at zero hit points hands destruction to its
 * required DestroyMe and plays a tier-based explosion sound. Awake links itself to its DestroyMe,
 * registers non-ally objects with EnemyFinder and lets the subclass set its score. Damage can also
 * be applied after a delay through a coroutine.
 */
using PlanetWars.Enemies.AI;
using PlanetWars.Player;
using System;
using System.Collections;
using System.Collections.Generic;
using Hellmade.Sound;
using UnityEngine;

namespace PlanetWars.Enemies {
    [RequireComponent(typeof(DestroyMe))]
    public abstract class DestructibleObject : StaticObject {
        [NonSerialized] public int scoreValue = 10;
        public bool attachIconToSnapPoint;
        [HideInInspector] public int tierId;
        [HideInInspector] public float Hp;
        public Transform EnemySnapPoint {
            // Falls back to the object's own transform when no snap point is assigned.
            get { return SnapPoint ? SnapPoint : transform; }
            set { SnapPoint = value; }
        }
        [SerializeField] private Transform SnapPoint;
        public Shield _Shield { get; set; }

        public bool IsUntouchable;

        [HideInInspector] public bool useTiers;

        public Action<float> OnReceivedDamage = a => { };
        protected abstract void GetScoreValue();

        private DestroyMe destroyMe;
        public DestroyMe _DestroyMe {
            get {
                // GetComponent runs at most once; the flag stops repeated lookups even when
                // nothing was found.
                if (!blockSearchDestroyMe && !destroyMe) {
                    destroyMe = GetComponent<DestroyMe>();
                    blockSearchDestroyMe = true;
                }
                return destroyMe;
            }
        }
        private bool blockSearchDestroyMe;

        public void TakeDamage(float dmg) {
            if (IsUntouchable)
                return;

            OnReceivedDamage(dmg);
            // A shield only blocks the Hp loss, since OnReceivedDamage is raised even for absorbed
            // hits. The artifact value is added to 1, so 0.25 turns 40 damage into 50.
            if (_Shield == null || (_Shield != null && !_Shield.isShieldAvailable)) {
                float artifactsMultiplier = ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Sharaf) + 1;
                Hp -= (dmg * artifactsMultiplier);
            }

            // DestroyObject sets IsUntouchable, so later hits return at the top before reaching
            // this check.
            if (Hp <= 0f)
                DestroyObject();

        }

        public void TakeDamage(float dmg, float time) {
            StartCoroutine(TakeDamageWithDelay(dmg, time));
        }

        IEnumerator TakeDamageWithDelay(float dmg, float time) {
            yield return new WaitForSeconds(time);

            TakeDamage(dmg);
        }

        protected override void Awake() {
            base.Awake();

            _Shield = GetComponent<Shield>();

            if (_DestroyMe || !IsUntouchable) {
                _DestroyMe.RegisterBasicEnemy(this);

                // Objects tagged Ally are linked to their DestroyMe but are not tracked by
                // EnemyFinder.
                if (tag != "Ally") {
                    EnemyFinder.RegisterEnemy(this);
                }
            }

            GetScoreValue();
        }

        public DestructibleObject GetClosestEnemy(HashSet<DestructibleObject> exceptEnemies) {
            return EnemyFinder.GetClosestEnemy(transform.position, exceptEnemies);
        }

        public virtual void DestroyObject() {
            if (gameObject != null) {
                if (_DestroyMe != null) {
                    _DestroyMe.OnDestroyMe();
                } else {
                    Destroy(gameObject);
                }

                // After destruction the object ignores further damage.
                IsUntouchable = true;

                PlayDestructionSound();
            }
        }


        protected float ScoreMultipler() {
            float result = 1;

            if (useTiers) {
                // The multiplier is raised to the power of the tier; for example, 1.5 at tier 2
                // gives 2.25. Without tiers it stays 1.
                result = Mathf.Pow(DataCenter.globalScoreValues.Get.multipler, (float) tierId);
            }
            return result;
        }

        public void PlayDestructionSound() {
            Sound3DId soundId;

            if (this is Building) {
                // Buildings read their sound from the building tiers and everything else from the
                // enemy tiers, both indexed by tierId.
                soundId = DataCenter.tiersDatabase.Get.buildingTiers[tierId].explosionSound;
            } else {
                soundId = DataCenter.tiersDatabase.Get.enemiesTiers[tierId].explosionSound;
            }

            SoundSystem.Play3DSound(soundId, transform.position);
        }

    }
}
