/*
 * Fires a plasma shot. After the base cannon's Fire and an ammo check, it takes a pooled bullet
 * and copies weapon settings and this gun's speed, turn range and break distance onto its Plasma
 * component. It then works out which enemy the target transform belongs to and spawns a muzzle
 * flash, which is instantiated and parented to the gun rather than pooled.
 */
using PlanetWars.Data;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

namespace PlanetWars.Player.ShootingSystem
{
    public class PlasmaGun : CannonBase
    {
        [Header("Plasma")]
        public float speed = 100;

        public Vector2 speedTurnRange = new Vector2(15f, 30f);
        public float distanceTargetBreak = 10;

        protected override void Fire()
        {
            base.Fire();

            // base.Fire has already run by now, so its effects happen even when this returns
            // without shooting.
            if (!ThereIsAmmo()) return;

            GameObject go = ObjectPooler.PoolObject(weapon.bullet, transform.position, transform.rotation);
            go.transform.localScale = new Vector3(weapon.scale, weapon.scale, weapon.scale);
            Plasma s = go.GetComponent<Plasma>();
            s.plasmaGun = this;
            s.explosion = weapon.explosion;
            s.homing = weapon.homing;
            s.speed = speed;
            s.speedTurnRange = speedTurnRange;
            s.life = weapon.lifeBullet;
            s.tTarget = weapon.tTarget_new;
            Transform targetTransform = weapon.tTarget_new;
            // The target may be a snap point on an enemy or the enemy itself; the snap point's
            // owner takes priority. With no target, tracedEnemy stays unset.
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
            s.m_renderer.material.SetColor("_TintColor", weapon.color);
            // Activation is the last step, so everything is assigned before the projectile's
            // enable-time code runs.
            go.SetActive(true);

            go = Instantiate(weapon.flash, transform.position, transform.rotation);
            go.transform.localScale = new Vector3(weapon.scaleFlash, weapon.scaleFlash, weapon.scaleFlash);
            // Parenting makes the flash follow the muzzle while the gun moves.
            go.transform.parent = this.transform;
            Flash f = go.GetComponent<Flash>();
            f.on = true;
            f.lifeAfterOff = weapon.lifeFlash;
            go.GetComponent<Renderer>().material.SetColor("_TintColor", weapon.color);

            // Without multi-shot, the shoot flag is cleared, so it must be set again before
            // another shot fires.
            if (!weapon.allowMultiShoot)
                weapon.shoot = false;
        }
    }
}
