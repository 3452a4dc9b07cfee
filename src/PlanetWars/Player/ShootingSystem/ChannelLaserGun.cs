/*
 * A chain weapon: each shot builds a path that starts at the targeted enemy and hops to the
 * nearest enemies not yet on it, then flies a bullet along that path and damages each enemy on it.
 * Fire builds the path first and spends ammo only if the path is not empty, then raises the shot
 * event and starts a coroutine. The coroutine copies the path and moves the bullet hop by hop,
 * once per frame. When the bullet reaches the end or is destroyed, the coroutine waits 0.1 seconds
 * and deals damage that falls off along the chain. The shared path list is rebuilt on every Fire
 * and is also drawn as gizmo lines.
 */
using System.Collections;
using System.Collections.Generic;
using PlanetWars.ObjectPoolSystem;
using System;
using PlanetWars.Enemies;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class ChannelLaserGun : CannonBase
    {
        [Header("Channel Gun")]
        public float speedMax = 100f;
        /// <summary>
        /// Upper limit on path entries, first target included; FindPath adds two entries and then
        /// loops jumps-2 times.
        /// </summary>
        public int jumps = 3;

        /// <summary>
        /// Path of the latest shot in hop order; pathObjects holds the same entries so
        /// GetClosestEnemy can skip enemies already on it.
        /// </summary>
        public List<DestructibleObject> path = new List<DestructibleObject>();
        HashSet<DestructibleObject> pathObjects = new HashSet<DestructibleObject>();

        protected override void Fire()
        {
            FindPath();
            // An empty path means no target was resolved, so the shot is dropped before any ammo
            // is spent.
            if(path == null || (path != null && path.Count == 0)) 
            {
                return;
            }

            if(!ThereIsAmmo()) 
            {
                return;
            }

            base.Fire();
            StartCoroutine(ContorlBullet());
        }

        /// <summary>
        /// With no target it raises the static OnNoTarget event and leaves the path empty. The
        /// second entry is added even when GetClosestEnemy returns null, and the loop then skips
        /// its remaining steps. Example with jumps = 3: the target, its closest enemy and one more
        /// hop, three entries at most.
        /// </summary>
        void FindPath() 
        {
            pathObjects.Clear();
            path.Clear();

            if(weapon.tTarget_new == null) 
            {
                OnNoTarget();
                return;
            }

            DestructibleObject firstElement = GetEnemyBase;
            if(firstElement == null) { return; }
            AddToTable(firstElement);

            DestructibleObject p = firstElement.GetClosestEnemy(pathObjects);
            AddToTable(p);

            for(int i = 0; i < jumps-2; i++) 
            {
                if(p == null) continue;
                p = p.GetClosestEnemy(pathObjects);
                if(p == null) break;

                pathObjects.Add(p);
                path.Add(p);
            }
        }

        void AddToTable(DestructibleObject eb) 
        {
            pathObjects.Add(eb);
            path.Add(eb);
        }

        void OnDrawGizmos() 
        {
            for(int i = 0; i < path.Count-1; i++) 
            {
                if(path[i] == null || path[i+1] == null) 
                {
                    continue;
                }

                Debug.DrawLine(path[i].transform.position, path[i+1].transform.position, Color.green);
            }
        }

        void CalculateDamage(List<DestructibleObject> path) 
        {
            if(path == null || path.Count == 0) 
            {
                return;
            }

            StartCoroutine(TakeDamage(path));
        }

        /// <summary>
        /// Damage is divided by the enemy's place in the chain plus one: with damage 30 and three
        /// enemies the hits are 30, 15 and 10. Missing entries are skipped but still count toward
        /// the divisor.
        /// </summary>
        IEnumerator TakeDamage(List<DestructibleObject> path) 
        {
            yield return new WaitForSeconds(0.1f);
            for(int i = 0; i < path.Count; i++) 
            {
                if(path[i] == null) 
                {
                    continue;
                }

                path[i].TakeDamage(weapon.damage/(i+1));
            }
        }

        /// <summary>
        /// Takes the DestructibleObject on the target, or else the enemyBase of an EnemySnapPoint
        /// there; null if neither exists.
        /// </summary>
        DestructibleObject GetEnemyBase
        {
            get 
            {
                DestructibleObject eb = null;
                if(weapon.tTarget_new != null) 
                {
                    eb = weapon.tTarget_new.GetComponent<DestructibleObject>();
                    if(eb == null) 
                    {
                        EnemySnapPoint sp = weapon.tTarget_new.GetComponent<EnemySnapPoint>();
                        if(sp != null && sp.enemyBase != null) 
                        {
                            eb = sp.enemyBase;
                        }
                    }
                }
                return eb;
            }
        }

        IEnumerator ContorlBullet() 
        {
            // Each shot keeps its own path and progress, so a shot fired while it is in flight
            // neither restarts it nor takes over its damage.
            List<DestructibleObject> path = new List<DestructibleObject>(this.path);
            int rocketMainProgress = 0;
            float internalProgress = 0;
            // The bullet and the flash are made with Instantiate, not taken from the pool; the
            // flash is parented to this cannon so it follows it.
            ChannelRocket instantiatedObject = spawnBullet();

            GameObject flashInst = Instantiate(weapon.flash, transform.position, transform.rotation);
            flashInst.transform.localScale = new Vector3(weapon.scaleFlash, weapon.scaleFlash, weapon.scaleFlash);
            flashInst.transform.parent = transform;
            Flash tFlash = flashInst.GetComponent<Flash>();
            tFlash.on = true;
            tFlash.lifeAfterOff = weapon.lifeFlash;
            flashInst.GetComponent<Renderer>().material.SetColor("_TintColor", weapon.color);

            // Runs once per frame until the bullet has passed the last path entry.
            while(rocketMainProgress < path.Count && instantiatedObject != null) 
            {
                MoveBullet(instantiatedObject.transform, path, ref rocketMainProgress, ref internalProgress);
                yield return new WaitForEndOfFrame();
            }
            // The damage is dealt even if the loop stopped because the bullet was destroyed.
            if (instantiatedObject != null)
            {
                instantiatedObject.Expire();
            }

            CalculateDamage(path);
        }

        ChannelRocket spawnBullet() 
        {
            GameObject temp = Instantiate(weapon.bullet, gameObject.transform.position, gameObject.transform.rotation);
            temp.transform.localScale = new Vector3(weapon.scale, weapon.scale, weapon.scale);
            ChannelRocket shellScript = temp.GetComponent<ChannelRocket>();
            shellScript.channelLaserGun = this;
            return shellScript;
        }

        void MoveBullet(Transform spawnedBullet, List<DestructibleObject> path, ref int rocketMainProgress, ref float internalProgress)
        {
            // Entry 0, and any hop whose start or end enemy is gone, is skipped at once by moving
            // to the next index, so the bullet's first hop runs from the first target to the
            // second. internalProgress gains speedMax * 0.01 per second, so with speedMax 100 each
            // hop takes about one second whatever its length.
            if(path[rocketMainProgress] != null && rocketMainProgress > 0 && path[rocketMainProgress-1] != null) 
            {
                Vector3 firstPos = Vector3.zero;
                if(rocketMainProgress == 0) 
                {
                    firstPos = spawnedBullet.position;
                }
                else 
                {
                    firstPos = path[rocketMainProgress-1].transform.position;
                }

                internalProgress += (speedMax*0.01f) * Time.deltaTime;

                spawnedBullet.position = GetPositionOnDirection(firstPos,
                                                                path[rocketMainProgress].transform.position,
                                                                internalProgress);

                // When a hop completes, the next frame starts the following hop from the enemy
                // just reached.
                if(internalProgress >= 1) 
                {
                    GoToNextMain(ref rocketMainProgress, ref internalProgress);
                }
            }
            else 
            {
                GoToNextMain(ref rocketMainProgress, ref internalProgress);
            }
        }

        void GoToNextMain(ref int rocketMainProgress, ref float internalProgress) 
        {
            rocketMainProgress++;
            internalProgress = 0;
        }

        /// <summary>
        /// Linear interpolation: t = 0.5 gives the midpoint, and a t slightly above 1 on the last
        /// frame of a hop lands just past pos_1.
        /// </summary>
        Vector3 GetPositionOnDirection(Vector3 pos_0, Vector3 pos_1, float t) 
        {
            Vector3 direction = pos_1 - pos_0;
            float totalDistance = direction.magnitude;

            float distanceToMove = totalDistance * t;
            return pos_0 + direction.normalized * distanceToMove;
        }

        /// <summary>
        /// Static, so one subscription hears every channel gun that fires without a target.
        /// </summary>
        public static Action OnNoTarget = delegate{};
    }
}
