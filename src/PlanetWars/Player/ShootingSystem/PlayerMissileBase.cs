/*
 * Shared base for pooled player projectiles. Subclasses call Expire, RotateMissile and
 * CheckIfHitsSomething from their own update and implement MissileHit. Each explosion prefab is
 * registered with ObjectPooler once the level reports it is loaded. DestroyMissile deactivates the
 * object instead of destroying it, so it can be reused.
 */
using System;
using System.Collections;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PlanetWars.Player.ShootingSystem
{
    public abstract class PlayerMissileBase : MonoBehaviour, IObjectPoolElement
    {
        public LayerMask targetLayer;

        public int poolCount = 10;

        [HideInInspector]
        public GameObject[] explosion;
        [HideInInspector]
        public float life;
        [HideInInspector]
        public Vector3 target;

        protected float dLife;
        protected float distance;
        protected Vector3 prevPosition;
        protected float speedTurn;
        
        
        protected virtual void Start()
        {
            StartCoroutine(InitObjectPooler());
        }

        protected virtual void OnEnable()
        {
            Vector3 dir = (target - transform.position).normalized;
            // Pushes the aim point 10000 units further along the line from the missile, so it
            // flies through the point instead of circling it. From the origin, a target at
            // (0,0,10) becomes (0,0,10010). The target must be set before the object is enabled.
            target += dir * 10000;
        }

        public IEnumerator InitObjectPooler()
        {
            yield return new WaitUntil(() => Singleton<LevelManager>.Instance.isSceneLoaded);
            for (int i = 0; i < explosion.Length; i++)
            {
                ObjectPooler.Init(explosion[i], poolCount);
            }
        }

        protected void Expire()
        {
            dLife -= Time.deltaTime;
            if (dLife < 0)
            {
                Expired();
            }
        }

        protected void Expired()
        {
            int random = (int) Mathf.Round(Random.Range(0, explosion.Length));
            ObjectPooler.PoolObject(explosion[random], transform.position, transform.rotation, true);
            
            DestroyMissile();
        }

        protected virtual void DestroyMissile()
        {
            gameObject.SetActive(false);
            prevPosition = Vector3.zero;
            dLife = life;
        }

        protected void CheckIfHitsSomething()
        {
            distance = Vector3.Distance(prevPosition, transform.position);
        
            // Sweeps a sphere as wide as the x scale from last frame's position along forward, for
            // the distance just travelled, so colliders crossed between frames are still hit.
            if (Physics.SphereCast(prevPosition, transform.lossyScale.x, transform.forward, out RaycastHit hit, distance, targetLayer))
            {
                if (hit.transform.gameObject != gameObject)
                {
                    MissileHit(hit);
                }
            }
        }

        protected void RotateMissile()
        {
            // The turn covers a fraction speedTurn * deltaTime of the remaining angle: for
            // example, 2 at 0.02 seconds turns 4% of it this frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, 
                Quaternion.LookRotation(target - transform.position), speedTurn * Time.deltaTime);
        }

        protected abstract void MissileHit(RaycastHit hit);
    }
}
