/*
 * Beam gun that keeps one reusable beam per barrel. ShootOnce creates the barrel's beam if it is
 * missing, fires it at the current target, freezes the turret and sets isRayOn. After
 * rayDurationTime, TurnOffRay restores the turret speed and stops the beam, which stays in its
 * slot for the next shot. RayTank reads isRayOn to halt movement.
 */
using System.Collections;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class RayGun : EnemyGun
    {
        public RaySettings gunSettings;
        public bool isRayOn;

        private Ray[] enemyRay;
        private EnemyTurretController turretController;
        public float rayDurationTime = 1;
        private float turretSpeedOnStart;

        protected void Start()
        {
            enemyRay = new Ray[barrels.Length];
            if (intelligentEnemy.useTiers)
            {
                // Beam damage per second for each barrel: the tier rate scaled by the cycle length
                // and divided by the number of barrels. With 12 dps, shootsDelay 0.5, 2 shots,
                // seriesDelay 1 and 2 barrels: 12*(1+1)/2/2 = 6. Ray applies it times
                // Time.deltaTime each frame.
                gunSettings.damage = DataCenter.tiersDatabase.Get.enemiesTiers[intelligentEnemy.tierId].damagePerSecond * (shootsDelay * shootsInOneSeries + seriesDelay) / shootsInOneSeries / barrels.Length;
            }
            
            // An independent gun takes the turret controller from its own object; otherwise it
            // asks the owning enemy for it.
            turretController = IsIndependent
                ? GetComponent<EnemyTurretController>()
                : intelligentEnemy.GetEnemyBehaviour<EnemyTurretController>();
            
            turretSpeedOnStart = turretController.turnSpeed;
        } 

        protected void OnDestroy()
        {
            if (enemyRay == null)
            {
                return;
            }
            
            // Beams are root objects, so they are destroyed together with the gun here.
            foreach (var ray in enemyRay)
            {
                if (ray)
                {
                    Destroy(ray.gameObject);
                }
            }
        }

        private void OnDisable()
        {
            if (enemyRay == null)
            {
                return;
            }
            
            // Disabling the gun only stops the beams; they keep their slots and can fire again.
            foreach (var ray in enemyRay)
            {
                if (ray)
                {
                    ray.Stop();
                }
            }
        }

        protected override void ShootOnce()
        {
            SpawnRayIfThereIsInArray();

            
            // If any of these is missing, the barrel index is not advanced, so the next shot
            // retries the same barrel.
            if (enemyRay[barrelId] == null || intelligentEnemy == null || intelligentEnemy.CurrentTarget == null ||
                turretController == null)
            {
                return;
            }
            
            enemyRay[barrelId].Fire();
            isRayOn = true;
            // Points the beam at the target once; Ray itself follows only the barrel's position,
            // not its rotation.
            enemyRay[barrelId].transform.LookAt(intelligentEnemy.CurrentTarget.transform);
            turretController.turnSpeed = 0;
            StartCoroutine(TurnOffRay(enemyRay[barrelId]));
            
            IncrementBarrelId();
        }
        
        private void SpawnRayIfThereIsInArray()
        {
            if (!enemyRay[barrelId])
            {
                // Spawned with identity rotation; the direction is set by LookAt after firing.
                var ray = Instantiate(misslePrefab, barrels[barrelId].position, Quaternion.identity);
                enemyRay[barrelId] = ray.GetComponent<Ray>();
                gunSettings.source = intelligentEnemy;
                enemyRay[barrelId].Setup(gunSettings, barrels[barrelId]);
            }
        }
        
        IEnumerator TurnOffRay(Ray ray)
        {
            yield return new WaitForSeconds(rayDurationTime);
            turretController.turnSpeed = turretSpeedOnStart;
            ray.Stop();
            // The beam is stopped but kept, so the next shot on this barrel fires it again.
            isRayOn = false;
        }
    }
}
