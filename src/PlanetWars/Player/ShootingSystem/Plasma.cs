/*
 * Pooled plasma projectile built on PlayerMissileBase. Each frame it ages, can re-aim at a moving
 * transform, turns, moves forward and sweeps for hits. A hit spawns a random pooled explosion
 * carrying the gun's damage, and DestroyMissile clears the per-shot references before the object
 * goes back to the pool.
 */
using PlanetWars.Enemies;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;
using PlanetWars.Player.ShootingSystem;
using Random = UnityEngine.Random;

namespace PlanetWars.Player.ShootingSystem
{
    public class Plasma : PlayerMissileBase
    {
        public Renderer m_renderer;

        [HideInInspector] 
        public PlasmaGun plasmaGun;
        [HideInInspector]
        public float speed;
        [HideInInspector]
        public Transform tTarget;
        [HideInInspector] 
        public DestructibleObject tracedEnemy;

        private bool tracing;
        
        [HideInInspector]
        public bool homing;
        [HideInInspector]
        public Vector2 speedTurnRange;
        [HideInInspector]
        public float distanceTargetBreak;

        protected override void OnEnable()
        {
            base.OnEnable();

            // Tracing is latched only when an enemy is assigned before enabling, so losing that
            // enemy later can be told apart from never having one.
            if (tracedEnemy)
            {
                tracing = true;
            }

            dLife = life;
            speedTurn = Random.Range(speedTurnRange.x, speedTurnRange.y);
        }

        private void Update()
        {
            Expire();
            
            // Stored before moving, so CheckIfHitsSomething sweeps exactly this frame's travel.
            prevPosition = transform.position;
            
            if (homing && tTarget)
            {
                target = tTarget.position;
            }
            else
            {
                // Once the tracked transform is gone, homing stays off for the rest of the flight
                // and the last target is kept.
                homing = false;
            }
            
            RotateMissile();
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
            
            if (tracing && tracedEnemy == null)
            {
                // A traced enemy that has been destroyed ends the shot without an explosion.
                DestroyMissile();
                return;
            }
            
            CheckIfHitsSomething();
        }

        protected override void MissileHit(RaycastHit hit)
        {
            int random = (int) Mathf.Round(Random.Range(0, explosion.Length));
            var go = ObjectPooler.PoolObject(explosion[random], hit.point, transform.rotation);

            // Explode deals its damage when it is enabled, so it is set up first.
            Explode explode = go.GetComponent<Explode>();
            if (plasmaGun != null)
            {
                // Without a gun, the pooled Explode keeps whatever damage it last held.
                explode.damage = plasmaGun.weapon.damage;
            }
            go.SetActive(true);
            
            DestroyMissile();
        }
        
        protected override void DestroyMissile()
        {
            base.DestroyMissile();
            
            plasmaGun = null;
            tTarget = null;
            tracedEnemy = null;
            tracing = false;
            homing = false;
            speed = 0f;
        }
    }
}
