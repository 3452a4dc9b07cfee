/*
 * Fires pooled projectiles at the owner's current target. Start can derive per-shot damage from
 * the tier table, then waits for the level to load before filling the pool. Each ShootOnce takes a
 * missile from the pool and aims it from the current barrel straight at the target. It passes
 * along the owner's velocity and the shared settings.
 */
using System.Collections;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class Cannon : EnemyGun, IObjectPoolElement
    {
        /// <summary>
        /// Настройки оружия
        /// </summary>
        public GunSettings gunSetting;
        
        /// <summary>
        /// Физическее тело владельца пушки (для получения относительной скорости полёта снаряда)
        /// </summary>
        protected Rigidbody rigidbody;
        
        /// <summary>
        /// Общее количество элементомв пула.
        /// Чем выше темп обстрела, тем на большее значение следует увеличить.
        /// </summary>
        public int poolCount = 1;
        
        protected void Start()
        {
            rigidbody = GetComponent<Rigidbody>();
            
            if (intelligentEnemy.useTiers)
            {
                // Spreads the tier's damage per second over one firing cycle. With 10 dps,
                // shootsDelay 0.2, 3 shots and seriesDelay 1, a cycle lasts 0.2*3+1 = 1.6 s, so
                // each shot deals 10*1.6/3 ≈ 5.33.
                gunSetting.damage = DataCenter.tiersDatabase.Get.enemiesTiers[intelligentEnemy.tierId].damagePerSecond * (shootsDelay * shootsInOneSeries + seriesDelay) / shootsInOneSeries;
            }
            
            StartCoroutine(InitObjectPooler());
        }
        
        protected override void ShootOnce()
        {
            // Each guard returns before IncrementBarrelId, so a shot that is skipped leaves the
            // same barrel for the next try.
            if (misslePrefab == null || barrels[barrelId] == null)
                return;
            
            if (intelligentEnemy == null || intelligentEnemy.CurrentTarget == null)
                return;
            
            var missle = ObjectPooler.PoolObject(misslePrefab, 
                barrels[barrelId].position, barrels[barrelId].rotation, true);
            
            if (missle == null)
                return;
            
            var projectile = missle.GetComponent<Missile>();
            if (projectile == null)
                return;

            // A gun without a Rigidbody gives its projectiles no inherited velocity.
            Vector3 ownerVelocity = rigidbody ? rigidbody.velocity : Vector3.zero;
            
            Vector3 dir = (intelligentEnemy.CurrentTarget.transform.position - barrels[barrelId].position).normalized;
            // The same GunSettings object goes to every missile, so later changes to it reach
            // missiles already in flight.
            gunSetting.source = intelligentEnemy;
            projectile.Fire(ownerVelocity, dir, gunSetting);
            IncrementBarrelId();
        }
        
        /// <summary>
        /// Запуск инициализации пула объектов
        /// </summary>
        public IEnumerator InitObjectPooler()
        {
            // The pool is filled only once LevelManager reports the scene as loaded.
            yield return new WaitUntil(() => Singleton<LevelManager>.Instance.isSceneLoaded);
            ObjectPooler.Init(misslePrefab, poolCount);
        }
    }
}
