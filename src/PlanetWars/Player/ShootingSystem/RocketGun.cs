/*
 * Fires a rocket through the same steps as the plasma gun, with these differences. It passes top
 * speed, start acceleration, turn and break-distance ranges onto the Rocket component. It scales
 * the rocket's engine by the weapon scale. The muzzle flash comes from the pool and is left
 * unparented instead of being instantiated.
 */
using PlanetWars.Data;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class RocketGun : CannonBase
    {
        [Header("Rocket")]
        public float speedMax = 100;

        public Vector2 startAccelRange = new Vector2(1f, 10f);
        public Vector2 speedTurnRange = new Vector2(15f, 30f);
        /// <summary>
        /// Unlike the plasma gun's single float, the break distance here is a two-value range
        /// handed to the rocket.
        /// </summary>
        public Vector2 distanceTargetBreak = new Vector2(10f, 20f);

        protected override void Fire()
        {
            base.Fire();

            if (!ThereIsAmmo()) return;

            GameObject go = ObjectPooler.PoolObject(weapon.bullet, transform.position, transform.rotation);
            go.transform.localScale = new Vector3(weapon.scale, weapon.scale, weapon.scale);
            Rocket s = go.GetComponent<Rocket>();
            s.rocketGun = this;
            s.homing = weapon.homing;
            s.explosion = weapon.explosion;
            s.speedMax = speedMax;
            s.startAccelRange = startAccelRange;
            s.speedTurnRange = speedTurnRange;
            s.life = weapon.lifeBullet;
            s.tTarget_new = weapon.tTarget_new;
            Transform targetTransform = weapon.tTarget_new;
            // An enemy reached through an EnemySnapPoint wins over a DestructibleObject on the
            // transform itself. With no target transform, tracedEnemy is not assigned.
            if (targetTransform != null)
            {
                EnemySnapPoint snapPoint = targetTransform.GetComponent<EnemySnapPoint>();
                Enemies.DestructibleObject enemy = snapPoint != null ? snapPoint.enemyBase : null;
                if (enemy == null)
                    enemy = targetTransform.GetComponent<Enemies.DestructibleObject>();
                s.tracedEnemy = enemy != null ? enemy : null;
            }
            s.target = weapon.target;
            s.distanceTargetBreak = distanceTargetBreak;
            // Brightness is multiplied by weapon.scale relative to its current value, while start
            // size is assigned weapon.scale outright.
            s.engine.brightness *= weapon.scale;
            s.engine.startSize = weapon.scale;
            s.m_renderer.material.SetColor("_TintColor", weapon.color);
            go.SetActive(true);

            go = ObjectPooler.PoolObject(weapon.flash, transform.position, transform.rotation);
            go.transform.localScale = new Vector3(weapon.scaleFlash, weapon.scaleFlash, weapon.scaleFlash);
            Flash f = go.GetComponent<Flash>();
            f.on = true;
            f.lifeAfterOff = weapon.lifeFlash;
            go.GetComponent<Renderer>().material.SetColor("_TintColor", weapon.color);
            // Pooled objects are not active when returned, so the flash is enabled explicitly once
            // configured.
            go.SetActive(true);
            
            // Single-shot weapons clear the shoot flag after each rocket.
            if (!weapon.allowMultiShoot)
                weapon.shoot = false;
        }
    }
}
