/*
 * Base for one cannon on a player weapon: it finds its parent Weapon, decides whether a shot is
 * allowed, and fires either at once or after a delay. InitializeCannon must run before OnShoot
 * does anything, because OnShoot returns early while weapon or its weaponControl is missing. Fire
 * here only raises OnCannonShoot; derived guns override it and call ThereIsAmmo to spend one unit
 * of ammo per shot. At start a coroutine waits for the level to load and then fills the object
 * pools for the weapon's bullet and flash prefabs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PlanetWars.NewUI;
using PlanetWars.ObjectPoolSystem;

namespace PlanetWars.Player.ShootingSystem
{
    public class CannonBase : MonoBehaviour, IObjectPoolElement 
    {
        public int HolderID;
        /// <summary>
        /// Starts as an empty delegate, so it can be invoked without a null check.
        /// </summary>
        public Action OnCannonShoot = delegate{}; 

        [Header("ObjectPool")]
        public int count = 10;

        public Weapon weapon 
        {
            get;
            private set;
        }

        void Start()
        {
            StartCoroutine(InitObjectPooler());
        }

        /// <summary>
        /// Primary weapons fire only when this gun is the selected primary, is not blocked and is
        /// below full overheat (1.0). Secondary weapons also need ammo above zero, but the cheat
        /// flag lets them fire whatever these checks say. Any other equipment type never fires.
        /// </summary>
        bool ableToShoot 
        {
            get 
            {
                if(weapon.equipmentType == EquipmentType.PRIMARY_WEAPON) 
                {
                    if(weapon.weaponControl.currentPrimaryGunID != weapon.gunID || weapon.isWeaponBlocked || weapon.overheat >= 1.0f) 
                    {
                        return false;
                    }
                    else 
                    {
                        return true;
                    }
                }
                else if(weapon.equipmentType == EquipmentType.SECONDARY_WEAPON) 
                {
                    if((weapon.weaponControl.currentSecondaryGunID != weapon.gunID || weapon.isWeaponBlocked || weapon.overheat >= 1.0f || weapon.Data.ammoCount <= 0) && !weapon.cheat) 
                    {
                        return false;
                    }
                    else 
                    {
                        return true;
                    }
                }
                else 
                {
                    return false;
                }
            }
        }

        public void InitializeCannon() 
        {
            weapon = GetComponentInParent<Weapon>();
            if(weapon == null) 
            {
                Debug.LogError("Weapon not found!");
            }
            if(weapon.weaponControl == null) 
            {
                Debug.LogError("Waepon Control not found!");
            }
        }

        public void OnShoot(float delay) 
        {
            if(weapon == null || weapon.weaponControl == null) 
            {
                return;
            }

            if(!ableToShoot) 
            {
                return;
            }

            // A zero delay fires in this frame; any other value waits that many seconds in a
            // coroutine.
            if(delay == 0) 
            {
                Fire();
            }
            else 
            {
                StartCoroutine(FireDelay(delay));
            }
            
            // The ammo display gets the count as it stands now, so with a delay it is sent before
            // the delayed Fire spends any ammo.
            if(weapon.equipmentType == EquipmentType.SECONDARY_WEAPON) 
            {
                SecondaryWeaponButton_New.OnSecondaryWeaponAmmoUpdate(weapon.Data.ammoCount);
            }
        }

        IEnumerator FireDelay(float delay) 
        {
            yield return new WaitForSeconds(delay);
            Fire();
        }

        protected virtual void Fire()
        {
            OnCannonShoot();
        }

        public IEnumerator InitObjectPooler()         
        {
            // Waits until LevelManager reports the scene loaded; if weapon is still unset by then,
            // no pools are created.
            yield return new WaitUntil(() => LevelManager.Instance.isSceneLoaded);
            if(!weapon)
            {
                yield break;
            }

            
            ObjectPooler.Init(weapon.bullet, count); 
            // One flash per cannon on the weapon.
            ObjectPooler.Init(weapon.flash, weapon.GetAllCannons.Length); 
        }

        /// <summary>
        /// Spends one unit before checking. A non-cheat secondary weapon that drops below zero, for
        /// example from 0 to -1, returns false at once with no clamping. In every other case a
        /// negative count is set back to 0 and the shot goes ahead, so primaries and cheats fire
        /// without ammo.
        /// </summary>
        protected bool ThereIsAmmo() 
        {
            weapon.Data.ammoCount--;
            if(!weapon.cheat && weapon.equipmentType == EquipmentType.SECONDARY_WEAPON && weapon.Data.ammoCount < 0) 
            {
                return false;
            }

            if(weapon.Data.ammoCount < 0) 
            {
                weapon.Data.ammoCount = 0;
            }

            return true;
        }
    }
}
