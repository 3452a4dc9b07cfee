/*
 * A continuous beam weapon. The first Fire takes a pooled laser and flash. Each later Fire while
 * the beam exists spends ammo, redraws the beam to a smoothed hit point and spawns a pooled
 * explosion carrying this frame's share of damage. The damage rate heats up while the beam stays
 * on the same enemy, up to weapon.damage, and resets to zero when the enemy changes; the beam
 * widens with that heat. Update fades out and releases the beam once shooting stops or the weapon
 * is blocked, and it cools the stored heat while no beam exists.
 */
using System;
using System.Collections;
using PlanetWars.Enemies;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class LaserGun : CannonBase
    {
        /// <summary>
        /// Fade time in seconds for DestroyLaser; it is shorter than one frame at 60 fps, so the
        /// fade loop typically runs once.
        /// </summary>
        const float LifeAfterOff = 0.01f;

        [Header("Laser")]
        public float speedOffset;
        /// <summary>
        /// Heat gained per second while the beam stays on one enemy; coolDownSpeed is the heat lost
        /// per second while no beam exists.
        /// </summary>
        public float heatSpeed = 1;
        public float coolDownSpeed = 1;
        /// <summary>
        /// Largest start (x) and end (y) beam widths; GetLaserWidth scales them by heat.
        /// </summary>
        public Vector2 laserWidth = Vector2.one;

        GameObject tempLaser;
        LineRenderer laserLineRenderer;
        GameObject tempFlash;

        Renderer rendererLaser;
        Renderer rendererFlash;

        /// <summary>
        /// offset scrolls the beam texture; dLife is the fade timer, which CreateLaser resets.
        /// </summary>
        float offset, dLife;
        /// <summary>
        /// Current damage per second, kept between 0 and weapon.damage.
        /// </summary>
        float calculatedDamage;

        /// <summary>
        /// Beam end point, eased each frame toward the aim so the beam does not jump.
        /// </summary>
        Vector3 hitPosSmooth = Vector3.zero;

        /// <summary>
        /// Enemy the heat was built on; a different enemy resets calculatedDamage.
        /// </summary>
        DestructibleObject tempEnemy;

        /// <summary>
        /// Uses the locked target's position when there is one, else the weapon's aim point.
        /// </summary>
        Vector3 GetHitPos 
        {
            get 
            {
                if(weapon.tTarget_new != null) 
                {
                    return weapon.tTarget_new.position;
                }
                else 
                {
                    return weapon.target;
                }
            }
        }

        /// <summary>
        /// Sideways offset of one tenth of this cannon's distance from the weapon, negative when
        /// the cannon sits at local x &lt; 0, so each cannon hits beside the aim point on its own
        /// side. Example: 20 units away on the left gives -2 along transform.right.
        /// </summary>
        float GetDistanceFromCenter 
        {
            get 
            {
                float sign = transform.localPosition.x < 0 ? -1 : 1;
                return Vector3.Distance(weapon.transform.position, transform.position)/10 * sign;
            }
        }

        void Start()
        {
            StartCoroutine(InitObjectPooler2());
        }

        /// <summary>
        /// Fills the pool with 50 of each explosion prefab once the level is loaded.
        /// </summary>
        public IEnumerator InitObjectPooler2() 
        {
            yield return new WaitUntil(() => LevelManager.Instance.isSceneLoaded);
            for(int i = 0; i < weapon.explosion.Length; i++) 
            {
                ObjectPooler.Init(weapon.explosion[i], 50);
            }
        }

        void Update()
        {
            if(!weapon)
            {
                return;
            }

            // While the laser is off or blocked, DestroyLaser is started every frame until the
            // laser is gone, so several fades may run at once.
            if(tempLaser != null && (!weapon.shoot || weapon.isWeaponBlocked)) 
            {
                StartCoroutine(DestroyLaser());
            }

            // Heat only decays while no beam exists.
            if(!tempLaser) 
            {
                CoolDownLaser();
            }
        }

        protected override void Fire()
        {
            base.Fire();
            // The frame that creates the beam draws nothing and spends no ammo; the renderer is
            // enabled on the next Fire.
            if(!tempLaser) 
            {
                CreateLaser();
            }
            else 
            {
                UpdateLaser();
            }
        }

        void CreateLaser() 
        {
            tempLaser = ObjectPooler.PoolObject(weapon.bullet, transform.position, transform.rotation);
            tempLaser.transform.localScale = new Vector3(weapon.scale, weapon.scale, weapon.scale);
            tempLaser.SetActive(true);

            laserLineRenderer = tempLaser.GetComponent<LineRenderer>();
            laserLineRenderer.enabled = false;
            laserLineRenderer.material.SetColor("_TintColor", new Color(weapon.color.r, 
                                                                            weapon.color.g, 
                                                                            weapon.color.b, 
                                                                            1));

            tempFlash = ObjectPooler.PoolObject(weapon.flash, transform.position, transform.rotation);
            tempFlash.transform.localScale = new Vector3(weapon.scaleFlash, weapon.scaleFlash, weapon.scaleFlash);

            Flash flash = tempFlash.GetComponent<Flash>();
            flash.lookAt = true;
            flash.glow = true;

            rendererFlash = tempFlash.GetComponent<Renderer>();
            rendererFlash.material.SetColor("_TintColor", new Color(weapon.color.r, 
                                                                            weapon.color.g, 
                                                                            weapon.color.b, 
                                                                            1));

            offset = 0;
            dLife = 0;
            tempFlash.SetActive(true);

            // Starts the smoothed end point at the current aim, so the new beam does not sweep in
            // from where the previous beam ended.
            hitPosSmooth = GetHitPos + (transform.right * GetDistanceFromCenter);
        }

        void UpdateLaser() 
        {
            // Without ammo the beam stays as it was this frame: it does not move and deals no
            // damage.
            if(!ThereIsAmmo()) 
            {
                return;
            }

            if(!laserLineRenderer.enabled) 
            {
                laserLineRenderer.enabled = true;
            }

            offset -= Time.deltaTime * speedOffset;
            laserLineRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));

            // Easing rate from the gap between the aim and the current end: 10 - gap/10, kept
            // within 2..7. A gap of 0 gives 7, 50 gives 5, and 80 or more gives 2; at 60 fps a
            // rate of 7 closes about 7/60 of the gap per frame.
            float mag = Mathf.Clamp(10 - (Vector3.Distance((GetHitPos + (transform.right * GetDistanceFromCenter)), 
                                            hitPosSmooth))/10, 2, 7);

            hitPosSmooth = Vector3.Lerp(hitPosSmooth, GetHitPos + (transform.right * GetDistanceFromCenter), mag * Time.deltaTime);
            laserLineRenderer.SetPositions(new Vector3[] { transform.position, hitPosSmooth });

            Vector2 width = GetLaserWidth();

            laserLineRenderer.startWidth = width.x;
            laserLineRenderer.endWidth = width.y;

            tempFlash.transform.position = this.transform.position;

            // Random.Range with two ints excludes the upper bound, so the index runs from 0 to
            // Length-1.
            int random = (int)Mathf.Round(UnityEngine.Random.Range(0, weapon.explosion.Length));
            GameObject explosionInst =  ObjectPooler.PoolObject(weapon.explosion[random], 
                                                    hitPosSmooth, transform.rotation);
            Explode tExplode = explosionInst.GetComponent<Explode>();

            // Heat is updated before the explosion takes it, and it is multiplied by deltaTime so
            // it acts as a rate per second. Example: heatSpeed 1 and damage 5 give 3 * deltaTime
            // per frame after 3 s on one enemy, capped at 5 * deltaTime.
            CalculateDamage();
            tExplode.damage = calculatedDamage * Time.deltaTime;
            tExplode.cannon = this;
            explosionInst.SetActive(true);
        }

        /// <summary>
        /// The first frame on a new enemy only records it and sets heat to zero, so heat builds
        /// from the next frame. Having no target at all also sets heat to zero.
        /// </summary>
        void CalculateDamage() 
        {
            if(weapon.tTarget_new != null) 
            {
                DestructibleObject eb = weapon.tTarget_new.GetComponent<DestructibleObject>();
                if(eb == null) 
                {
                    EnemySnapPoint sp = weapon.tTarget_new.GetComponent<EnemySnapPoint>();
                    if(sp != null && sp.enemyBase != null) 
                    {
                        eb = sp.enemyBase;
                    }
                }

                if(eb != null && eb == tempEnemy) 
                {
                    Heat();
                }
                else 
                {
                    ResetDamage();
                    tempEnemy = eb;
                }
            }
            else 
            {
                if(calculatedDamage != 0) 
                {
                    ResetDamage();
                }
            }
        }
        void Heat() 
        {
            calculatedDamage += Time.deltaTime * heatSpeed;
            calculatedDamage = Mathf.Clamp(calculatedDamage, 0, GetMaxDamage);
        }
        /// <summary>
        /// Heat is not reset when a beam is created, so a new beam on the same enemy resumes
        /// whatever heat is left after cooling.
        /// </summary>
        void CoolDownLaser() 
        {
            if(calculatedDamage == 0) 
            {
                return;
            }
            calculatedDamage -= Time.deltaTime * coolDownSpeed;
            calculatedDamage = Mathf.Clamp(calculatedDamage, 0, GetMaxDamage);
        }
        void ResetDamage() 
        {
            calculatedDamage = 0;
        }
        /// <summary>
        /// mag is the heat fraction, 0..1; each width is w * mag + 0.25, kept between 1.5 * w * mag
        /// and w. With w = 1, no heat gives 0.25 and half heat gives 0.75.
        /// </summary>
        Vector2 GetLaserWidth() 
        {
            float mag = calculatedDamage/GetMaxDamage;
            return new Vector2(Mathf.Clamp((laserWidth.x * mag) + 0.25f, laserWidth.x * 1.5f * mag, laserWidth.x), 
                               Mathf.Clamp((laserWidth.y * mag) + 0.25f, laserWidth.y * 1.5f * mag, laserWidth.y));
        }
        /// <summary>
        /// Sets both tints' alpha to dLife / LifeAfterOff as the timer runs, then deactivates the
        /// pooled flash and laser and clears the fields, so Update stops restarting this and the
        /// next Fire creates a new beam.
        /// </summary>
        IEnumerator DestroyLaser() 
        {
            while(dLife < LifeAfterOff) 
            {
                laserLineRenderer.material.SetColor("_TintColor", new Color(weapon.color.r, 
                                                                        weapon.color.g, 
                                                                        weapon.color.b, 
                                                                        dLife/LifeAfterOff));

                rendererFlash.material.SetColor("_TintColor", new Color(weapon.color.r, 
                                                                        weapon.color.g, 
                                                                        weapon.color.b, 
                                                                        dLife/LifeAfterOff));

                dLife += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            if(tempFlash != null)
            {
                tempFlash.SetActive(false);
                tempFlash = null; 
            }

            if(tempLaser != null)
            {
                tempLaser.SetActive(false);
                tempLaser = null;
            }
        }

        float GetMaxDamage 
        {
            get 
            {
                return weapon.damage;
            }
        }
    }
}
