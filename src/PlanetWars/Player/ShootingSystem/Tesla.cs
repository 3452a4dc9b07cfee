/*
 * Drives one lightning bolt from a gun to a target. lightningFrequency times per second it
 * rebuilds a jagged line, and every frame it scrolls the texture and raises the gun's shoot event.
 * The bolt fades in over lifeAfterOff seconds, holds for life seconds and fades out over
 * lifeAfterOff seconds. Only then does it activate an explosion at the target with the weapon's
 * full damage, deactivate itself and tell teslaGun. The gun fills its fields, and nothing here
 * resets life, dLife or timeCount, so each reuse needs them set again.
 */
using System;
using System.Linq;
using PlanetWars.Enemies;
using UnityEngine;
using PlanetWars.ObjectPoolSystem;

namespace PlanetWars.Player.ShootingSystem
{
    public class Tesla : MonoBehaviour
    {
        [HideInInspector]
        public GameObject[] explosion;
        [HideInInspector]
        public Vector3 target;
        [HideInInspector]
        public int sectionsPerBranch; //Increases this number to make the lightning more curvy and smooth.
        [HideInInspector]
        public LineRenderer lineRenderer;
        [HideInInspector]
        public float timeCount = 0.0f;
        [HideInInspector]
        public float offset;
        [HideInInspector]
        public float life;
        [HideInInspector]
        public float dLife; //control variable
        
        [HideInInspector]
        public float lightningFrequency;
        [HideInInspector]
        public float lightningWidth;   // width of the lightning
        [HideInInspector]
        public float lightningCurve;  // curve of the lightning (if any),How much the lightning will drift from the middle, for a 0 value the ray of light wont drift
        [HideInInspector]
        public float lightningBoltJitter; //How much will the bolt of lightning fluctuate in value
        [HideInInspector]
        public float speedOffset;

        [HideInInspector]
        public Color color;
        [HideInInspector]
        public float lifeAfterOff;

        [HideInInspector]
        public Transform gun;
        [HideInInspector]
        public TeslaGun teslaGun;

        [HideInInspector]
        public Transform tTarget;

        void Start() 
        {
            if(teslaGun)
            {
                teslaGun.onFlash = true;
            }
        }

        void Update() 
        {
            timeCount += Time.deltaTime;

            // With lightningFrequency 10 the bolt is rebuilt every 0.1 s; the renderer first
            // appears at the first rebuild.
            if(timeCount >= 1/lightningFrequency)
            {
                if(!lineRenderer.enabled) 
                {
                    lineRenderer.enabled = true;
                }

                timeCount = 0.0f;
                // Falls back to this object's position when no gun is set; a set tTarget moves the
                // target on each rebuild.
                Transform tempGun = gun != null ? gun : transform;
                if(tTarget != null) 
                {
                    target = tTarget.position;
                }

                // Inner points lie evenly on the straight line, each one sectionsPerBranch-th of
                // the span further on, and the last point is set straight to the target. With 5
                // sections: gun, 1/5, 2/5, 3/5, target.
                Vector3 randomizedSectionDestinationDirection = (target - tempGun.position) / sectionsPerBranch;
                Vector3[] positions = new Vector3[sectionsPerBranch];
                for (int i = 1; i < positions.Length - 1; i++)
                {
                    positions[i] = tempGun.position + randomizedSectionDestinationDirection * i;
                }

                lineRenderer.SetPosition(0, tempGun.position);
                lineRenderer.SetPosition(positions.Length - 1, target);

                lineRenderer.startWidth = lightningWidth;
                lineRenderer.endWidth = lightningWidth;

                for (int i = 1; i < sectionsPerBranch - 1; i++)
                {
                    // The i * 180 / 180 cancels, leaving lightningCurve * sin(pi * i /
                    // sectionsPerBranch), which is largest mid-bolt. With 4 sections, i = 2 gets
                    // the full curve and i = 1 about 0.71 of it.
                    float shift = lightningCurve * Mathf.Sin(Mathf.PI * (i * 180) / sectionsPerBranch / 180.0f);
                    lineRenderer.SetPosition(i, AddVectorJitter(positions[i], lightningBoltJitter, shift));
                }
            }
            
            offset -= Time.deltaTime * speedOffset;
            lineRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));

            // A pooled explosion is fetched every frame, but it is given damage and activated only
            // when the bolt ends.
            int random = (int)Mathf.Round(UnityEngine.Random.Range(0, explosion.Length));
            GameObject inst =  ObjectPooler.PoolObject(explosion[random], target, transform.rotation);
            Explode tExplode = inst.GetComponent<Explode>();

            teslaGun.OnCannonShoot();

            // A negative life marks the fade-out: dLife counts down from lifeAfterOff, the alpha
            // follows it, and the damage lands when dLife drops below zero.
            if(life < 0) 
            {
                dLife -= Time.deltaTime;
                if(dLife < 0) 
                {
                    tExplode.damage = teslaGun.weapon.damage;
                    inst.SetActive(true);
                    OnTeslaDestroy();
                }
                else 
                {
                    lineRenderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, dLife/lifeAfterOff));
                }
            }
            else 
            {
                // Fade in first, then count life down at full alpha.
                if(dLife < lifeAfterOff) 
                {
                    dLife += Time.deltaTime;
                    lineRenderer.material.SetColor("_TintColor", new Color(color.r, color.g, color.b, dLife/lifeAfterOff));
                }
                else 
                {
                    life -= Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Adds up to ±jitter on each world axis, then moves the point along world up by shift, so
        /// the curve bends along world up whatever direction the bolt takes.
        /// </summary>
        public Vector3 AddVectorJitter(Vector3 vector, float jitter, float shift) 
        {	
            vector += Vector3.left * UnityEngine.Random.Range(-jitter, jitter);
            vector += Vector3.up * UnityEngine.Random.Range(-jitter, jitter);
            vector += Vector3.forward * UnityEngine.Random.Range(-jitter, jitter);

            vector += Vector3.up * shift;

            return vector;
        }

        void OnTeslaDestroy()
        {
            gameObject.SetActive(false);
            teslaGun.OnTeslaDestroy();
        }
    }
}
