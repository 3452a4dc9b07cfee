/*
 * A pooled homing missile. On enable it picks a random start acceleration and turn speed and sets
 * its engine to full, and DestroyMissile clears the per-flight fields so the next use starts
 * clean. Each frame it accelerates, follows its target once at full speed, moves forward and
 * checks for a hit. A hit spawns a pooled explosion that carries the launching gun's damage.
 */
using System;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class Rocket : PlayerMissileBase
    {
        public RocketEngine engine;
        public Renderer m_renderer;

        [HideInInspector]
        public RocketGun rocketGun;

        [NonSerialized]
        public Transform tTarget_new;

        [HideInInspector]
        public Enemies.DestructibleObject tracedEnemy;

        bool tracing;

        [HideInInspector]
        public bool homing;
        [HideInInspector]
        public float speedMax;
        [HideInInspector]
        public Vector2 startAccelRange;
        [HideInInspector]
        public Vector2 speedTurnRange;
        [HideInInspector]
        public Vector2 distanceTargetBreak;

        float speed;
        float startAccel;

        protected override void OnEnable() 
        {
            base.OnEnable();
            // Tracing is on only when an enemy was assigned before enabling; Update then destroys
            // the missile once that enemy is gone.
            if(tracedEnemy) 
            {
                tracing = true;
            }
            dLife = life;
            engine.speedMax = speedMax;
            engine.speed = speedMax;
            startAccel = UnityEngine.Random.Range(startAccelRange.x, startAccelRange.y);
            speedTurn = UnityEngine.Random.Range(speedTurnRange.x, speedTurnRange.y);
            // DestructMissile leaves speed at 0, so startAccel becomes the launch speed.
            speed += startAccel;
        }

        void Update()
        {
            Expire();

            // Position before this frame's move.
            prevPosition = transform.position;

            // speed grows by speedMax per second until it reaches speedMax: with speedMax 50 and
            // startAccel 10 that takes 0.8 s. Homing starts only after that, and losing the target
            // turns homing off for the rest of the flight.
            if(speed < speedMax) 
            {
                speed += speedMax * Time.deltaTime;
                speed  = Mathf.Clamp(speed, 0, speedMax);
            }
            else 
            {
                if(homing && tTarget_new != null) 
                {
                    target = tTarget_new.position;
                }
                else
                {
                    homing = false;
                }
            }

            RotateMissile();
            transform.Translate(Vector3.forward * speed * Time.deltaTime);

            if(tracing && tracedEnemy == null) 
            {
                DestroyMissile();
                return;
            }

            CheckIfHitsSomething();
        }

        protected override void MissileHit(RaycastHit hit)
        {
            int random = (int)Mathf.Round(UnityEngine.Random.Range(0, explosion.Length));

            GameObject inst = ObjectPooler.PoolObject(explosion[random], 
                                                        hit.point, transform.rotation);

            Explode tExplode = inst.GetComponent<Explode>();
            // The explosion is given damage and activated only when it has an Explode component
            // and the launching gun is known.
            if(tExplode != null && rocketGun != null) 
            {
                tExplode.damage = rocketGun.weapon.damage;
                tExplode.cannon = rocketGun;
                inst.SetActive(true);
            }
            else 
            {
                Debug.Log("Explode or rocketGun not found!");
            }

            DestroyMissile();
        }

        protected override void DestroyMissile() 
        {
            base.DestroyMissile();
            rocketGun = null;
            tTarget_new = null;
            tracedEnemy = null;
            homing = false;
            tracing = false;
            speed = 0f;
        }
    }
}
