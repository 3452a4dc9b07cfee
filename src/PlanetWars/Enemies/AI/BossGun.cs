/*
 * Fires a boss beam on each barrel in stages. ShootOnce spawns a beam on the current barrel only
 * if that slot is empty. A coroutine then widens the beam over scaleTime, aims it at the current
 * target and fires it. While the beam is on, the turret's turn speed is held at zero. After
 * rayDurationTime the speed is restored and the beam object is destroyed, which frees the slot for
 * the next shot.
 */
using System.Collections;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public class BossGun : EnemyGun
    {
        public float scale;
        public float scaleTime;
        
        public RaySettings gunSettings;
        public bool isRayOn;

        /// <summary>
        /// One beam slot per barrel, indexed by barrelId.
        /// </summary>
        private Ray[] enemyRay;
        private EnemyTurretController turretController;
        public float rayDurationTime = 1;
        /// <summary>
        /// Turn speed read in Start and written back when each beam ends.
        /// </summary>
        private float turretSpeedOnStart;
        
        protected void Start()
        {
            enemyRay = new Ray[barrels.Length];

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
            
            // Beams are instantiated without a parent, so they are destroyed here or they would
            // outlive the gun.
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
        }
        
        private void SpawnRayIfThereIsInArray()
        {
            if (!enemyRay[barrelId])
            {
                var ray = Instantiate(misslePrefab, barrels[barrelId].position, barrels[barrelId].rotation);
                enemyRay[barrelId] = ray.GetComponent<Ray>();
                gunSettings.source = intelligentEnemy;
                enemyRay[barrelId].Setup(gunSettings, barrels[barrelId]);
                // Started by name, with scaleTime as its argument. barrelId advances only at the
                // end of this coroutine, so a ShootOnce that runs during the growth finds this
                // slot filled and spawns nothing.
                StartCoroutine("ScaleMissile", scaleTime);
            }
        }

        IEnumerator ScaleMissile(float time)
        {
            var originalScale = enemyRay[barrelId].transform.localScale;
            // Widens x and y by scale and keeps z, the length; for example, width 0.5 and scale 3
            // turn 0.5 into 1.5.
            var destinationScale = new Vector3(
                enemyRay[barrelId].transform.localScale.x*scale, 
                enemyRay[barrelId].transform.localScale.y*scale,
                enemyRay[barrelId].transform.localScale.z
                );
            var currentTime = 0.0f;
            // The do-while runs for at least one frame; Lerp clamps its factor to the range 0 to
            // 1.
            do
            {
                enemyRay[barrelId].transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
                currentTime += Time.deltaTime;
                yield return null;
            } while (currentTime <= time);
        
            enemyRay[barrelId].tar = intelligentEnemy.CurrentTarget.transform;
            enemyRay[barrelId].Fire();
            
            // Sets the quads from the widened scale. With width 0.5 and x at 1.5, quads x becomes
            // 1.5 / 0.5 * 2 = 6.
            enemyRay[barrelId].rayQuads.transform.localScale = new Vector3(enemyRay[barrelId].transform.localScale.x / gunSettings.width * 2,
                enemyRay[barrelId].transform.localScale.y / gunSettings.width *2,
                enemyRay[barrelId].transform.localScale.z); //View relative to LocalScale
            
            turretController.turnSpeed = 0;
            StartCoroutine(TurnOffRay(enemyRay[barrelId]));
            IncrementBarrelId();
        }
        
        IEnumerator TurnOffRay(Ray ray)
        {
            yield return new WaitForSeconds(rayDurationTime);
            turretController.turnSpeed = turretSpeedOnStart;
            ray.Stop();
            // Removes the beam, so the slot reads as empty and the next shot on this barrel builds
            // a new one.
            Destroy(ray.gameObject);
            isRayOn = false;
        }
    }
}
