/*
 * Fires lightning. Each shot pulls branchesPerReceiver pooled Tesla bolts aimed from the gun at
 * weapon.target. Each bolt's LineRenderer point count and texture tiling are sized from the
 * distance, and the gun's lightning settings are copied onto every bolt. One glowing flash is held
 * in tempFlash and reused across shots. OnTeslaDestroy deactivates it and clears the reference, so
 * the next Fire creates a new one.
 */
using PlanetWars.Data;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class TeslaGun : CannonBase
    {
        [Header("Tesla")]
        public float speedOffset;
        public float life;
        public float lifeAfterOff;
        public int branchesPerReceiver;

        public float lightningBoltJitter;
        public float lightningWidth;
        public float lightningFrequency;
        public float lightningPartBranch;
        public float lightningCurve;
        [HideInInspector]
        public bool onFlash;

        private GameObject tempFlash;
        private Renderer rendererFlash;
        private float dLife;

        protected override void Fire()
        {
            base.Fire();

            if (!ThereIsAmmo()) return;

            float distance = Vector3.Distance(weapon.target, transform.position);
            // Section count grows with distance: lightningPartBranch 0.5 over 30 units rounds to
            // 15. Anything below 2 is raised to 2, the fewest points a line can have.
            int branchCountReceiver = (int)Mathf.Round(lightningPartBranch * distance);

            if (branchCountReceiver < 2)
                branchCountReceiver = 2;

            // Tiling rises with distance and the square root of the section count: 30 units with
            // 16 sections gives 30 × 0.1 × sqrt(0.16) = 1.2 repeats.
            Vector2 textureScale = new Vector2(distance * .1f * Mathf.Pow((float)branchCountReceiver / 100, .5f), 1);


            for (int i = 0; i < branchesPerReceiver; i++)
            {
                GameObject go = ObjectPooler.PoolObject(weapon.bullet, transform.position, transform.rotation);

                LineRenderer r = go.GetComponent<LineRenderer>();
                r.enabled = false;
                r.material.SetColor("_TintColor", weapon.color);
                r.material.SetTextureScale("_MainTex", textureScale);
                // The point count and sectionsPerBranch below both come from branchCountReceiver,
                // so the bolt's sections match the renderer's positions.
                r.numPositions = branchCountReceiver;
                r.startWidth = lightningWidth;
                r.endWidth = lightningWidth;

                Tesla b = go.GetComponent<Tesla>();
                b.explosion = weapon.explosion;
                b.target = weapon.target;
                b.sectionsPerBranch = branchCountReceiver;
                b.lineRenderer = r;
                b.life = life;
                b.lightningFrequency = lightningFrequency;
                b.timeCount = lightningFrequency;
                b.lightningWidth = lightningWidth;
                b.lightningCurve = lightningCurve;
                b.lightningBoltJitter = lightningBoltJitter;
                b.speedOffset = speedOffset;
                b.color = weapon.color;
                b.lifeAfterOff = lifeAfterOff;
                b.gun = transform;
                // This finds the first TeslaGun on the GameObject, which is this instance unless
                // more than one is attached.
                b.teslaGun = GetComponent<TeslaGun>();

                // Only homing weapons give the bolt a transform to follow; otherwise it keeps just
                // the fixed target point.
                if (weapon.homing)
                    b.tTarget = weapon.tTarget_new;

                go.SetActive(true);
            }

            // While tempFlash is set, later shots reuse it, so at most one flash from this gun is
            // alive at a time.
            if (!tempFlash)
            {
                tempFlash = ObjectPooler.PoolObject(weapon.flash, transform.position, transform.rotation);
                tempFlash.transform.localScale = new Vector3(weapon.scaleFlash, weapon.scaleFlash, weapon.scaleFlash);
                Flash f = tempFlash.GetComponent<Flash>();
                f.lookAt = true;
                f.glow = true;
                rendererFlash = tempFlash.GetComponent<Renderer>();
                rendererFlash.material.SetColor("_TintColor", weapon.color);
                onFlash = true;

                tempFlash.SetActive(true);
            }

            // Single-shot weapons clear the shoot flag after each volley of bolts.
            if (!weapon.allowMultiShoot)
                weapon.shoot = false;
        }

        /// <summary>
        /// Calling this with no flash does nothing; otherwise the flash is hidden and forgotten.
        /// </summary>
        public void OnTeslaDestroy()
        {
            if (tempFlash != null)
            {
                tempFlash.SetActive(false);
                tempFlash = null;
            }
        }
    }
}
