/*
 * Base class for enemy guns that turns per-frame fire requests into timed series. A caller calls
 * Shoot during a frame. LateUpdate then starts one ShootingLoop if none is running and clears the
 * request, so a request that is not repeated each frame is dropped. ShootingLoop checks line of
 * sight, calls the subclass's ShootOnce once or shootsInOneSeries times, then waits seriesDelay
 * before another loop may start.
 */
using System.Collections;
using UnityEngine;

namespace PlanetWars.Enemies.AI
{
    public abstract class EnemyGun: EnemyBehaviour
    {
        public bool IsIndependent;
        
        public Transform[] barrels;
        public GameObject misslePrefab;
        [HideInInspector]
        public float shootsDelay;

        /// <summary>
        /// Layers that count as blocking the line of fire.
        /// </summary>
        private LayerMask layerMask = 1582080;
        /// <summary>
        /// True while a ShootingLoop coroutine is active; keeps loops from overlapping.
        /// </summary>
        private bool isWorking;
        private bool shooting;
        public float shootsInOneSeries = 1;
        public float seriesDelay = 1;
        protected int barrelId;

        protected abstract void ShootOnce();

        protected override void Awake()
        {
            if (!IsIndependent)
            {
                base.Awake();
            }
        }

        protected virtual void LateUpdate()
        {
            if (shooting && !isWorking)
            {
                StartCoroutine(ShootingLoop());
                isWorking = true;
            }
            
            shooting = false;
        }

        public void Shoot()
        {
            shooting = true;
        }
        
        IEnumerator ShootingLoop()
        {
            // Casts from the snap point toward the target, limited to CurrentTarget.distance, so
            // objects beyond it do not block.
            Vector3 dir = (intelligentEnemy.CurrentTarget.transform.position - intelligentEnemy.EnemySnapPoint.position).normalized; 
            RaycastHit hit;
            if (Physics.Raycast(intelligentEnemy.EnemySnapPoint.position, dir, out hit, intelligentEnemy.CurrentTarget.distance, layerMask))
            { 
                //If something is on the way wait a little and try again later.
                yield return new WaitForSeconds(0.5f);
                isWorking = false;
            }
            else
            {

                if (shootsInOneSeries == 1 )
                {
                    ShootOnce();
                }
                else
                {
                    // The counter is compared with a float, so a value of 2.5 gives three shots (i
                    // = 0, 1, 2).
                    for (var i = 0; i < shootsInOneSeries; i++)
                    {
                        ShootOnce();
                        yield return new WaitForSeconds(shootsDelay);
                    }
                }
                    
                yield return new WaitForSeconds(seriesDelay);
                isWorking = false;
            }
        }

        protected void IncrementBarrelId()
        {
            // Cycles through the barrels; with three barrels the order is 0, 1, 2, 0.
            barrelId++;
            if (barrelId >= barrels.Length)
            {
                barrelId = 0;
            }
        }
    }
}
