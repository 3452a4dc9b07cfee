/*
 * Runs one weapon. While its shoot flag is set and it is not blocked, it fires every cannon found
 * as a direct child. It keeps an overheat level from 0 to 1 that blocks firing on reaching 1 until
 * it cools back to 0. WeaponControl supplies shoot, target and tTarget_new. The heat bar goes to
 * the UI only while this weapon is the selected primary or secondary.
 */
using System.Collections.Generic;
using PlanetWars.NewUI;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;
using System;
using System.Collections;
using ElsaFen.Serialization;
using PlanetWars.Player.ShootingSystem;

using Random = UnityEngine.Random;

public class Weapon : MonoBehaviour
{
    public Action<float> OnWeaponShoot = delegate { };
    
    public WeaponType weaponType;
    public EquipmentType equipmentType;

    public int gunID = 0;

	[SerializeField]
	public float startDamage, additionalDamagePerLevel;

    [NonSerialized] public float damage;

    [NonSerialized] public float overheat;
    [NonSerialized] public bool cheat = false;
	public float coolingRate;
    public float heatingRate;
      
    public bool allowMultiShoot;
    
    
    public float multiShootDelay = 0.1f;
    public bool fireSimultaneously = true;
    public float fireDelay;
    public bool homing;
    public GameObject[] explosion;
    public GameObject bullet;
    public GameObject flash;
	
    public Color color;
    public Sprite weaponIcon;
    public Sprite weaponIconWithBorder;
    

    [NonSerialized]
    public CannonBase[] cannons;
    [NonSerialized]
    public Transform tTarget_new;
    
    [HideInInspector]
    public Vector3 target;
    [HideInInspector]
    public bool oneShot;
    [HideInInspector]
    public bool multiShot;
    
    [NonSerialized] public bool shoot;
    
    #region new

    public float rayDistance = 1000f;
    
    public float lifeBullet = 1f;
    public float lifeFlash = 0.1f;
    public float scale = 2f;
	public float scaleFlash = 2f;

    #endregion
    
    private bool isBlocked;
    private float overheatProgress;
    
    [HideInInspector]
    public WeaponControl weaponControl;
    
    
    private bool isMultiShootReady = true;
    private bool isWeaponActive => weaponControl.primaryWeapon == this || weaponControl.secondaryWeapon == this;

    public bool isWeaponBlocked => isBlocked;
    public CannonBase[] GetAllCannons
    {
        get
        {
            // Rebuilds the array from the direct children on every read and stores it in cannons,
            // which Start relies on; a child without a CannonBase leaves a null entry.
            cannons = new CannonBase[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                cannons[i] = transform.GetChild(i).GetComponent<CannonBase>();
            }

            return cannons;
        }
    }

    public WeaponSerializationData Data => SerializationSystem.Data.weaponsData[weaponType];
    
    private void Start()
    {
        weaponControl = GetComponentInParent<WeaponControl>();

        if (GetAllCannons == null || cannons.Length == 0)
        {
            Debug.Log("Cannons not found!");
            return;
        }

        foreach (CannonBase cannon in cannons)
        {
            cannon.InitializeCannon();
        }

        CalculateStatistics();
    }

    public int GetCurrentDamage()
    {
        // Damage grows linearly with level: startDamage 10, additionalDamagePerLevel 0.1 and level
        // 3 give 10 + 10 * 0.3 = 13, truncated to int. GetFutureDamage uses the next level and
        // gives 14.
        return (int)(startDamage + startDamage * (Data.level * additionalDamagePerLevel));
    }
    
    public int GetFutureDamage()
    {
        return (int)(startDamage + startDamage * ((Data.level + 1) * additionalDamagePerLevel));
    }

    private void CalculateStatistics()
    {
        damage = startDamage + startDamage * (Data.level * additionalDamagePerLevel);
	}
	
	private void Update ()
	{
        bool shootsInThisFrame = false;
		if (!isBlocked && shoot) 
		{
			shootsInThisFrame = CannonsShoot();
		}

        if (shoot)
        {
            Game_UI.lastWeapon = this;
        }
		
		// Heating runs after firing and before cooling, so a shot that pushes overheat to 1 blocks
		// the weapon in the same frame.
		HeatWeapon(shootsInThisFrame);
		CoolDown(shootsInThisFrame);

        if (isWeaponActive)
        {
            UpdateBars();
        }
	}
    
    public void OnWeaponChange()
    {
        UpdateBars();
    }

    private bool CannonsShoot()
    {
        Game_UI.lastWeapon = this;
        
        if (allowMultiShoot && !isMultiShootReady)
        {
            return false;
        }

        for (int i = 0; i < cannons.Length; i++)
        {
            float delay = 0;
            // delay is reset for each cannon, so every cannon after the first waits the same
            // fireDelay: with 3 cannons and fireDelay 0.2 the delays are 0, 0.2 and 0.2.
            if (!fireSimultaneously && i > 0)
            {
                delay += fireDelay;
            }
				
            cannons[i].OnShoot(delay);
        }

        if (!allowMultiShoot)
        {
            // Single-shot weapons clear the flag, so one button press fires one volley.
            shoot = false;
        }

        if (allowMultiShoot && isMultiShootReady && multiShootDelay > 0)
        {
            StartCoroutine(MultiShootDelay());
        }

        AimPointAnim();
        return true;
    }
    
    private void AimPointAnim()
    {
        if (tTarget_new != null)
        {
            WeaponControl.OnShoot(true);
        }
    }

    private void UpdateBars()
    {
        if (equipmentType == EquipmentType.PRIMARY_WEAPON)
        {
            PrimaryWeaponButton_New.OnPrimaryWeaponBarUpdate.Invoke(overheat, isWeaponBlocked);
        }
        else if (equipmentType == EquipmentType.SECONDARY_WEAPON)
        {
            SecondaryWeaponButton_New.OnSecondaryWeaponBarUpdate.Invoke(overheat, isWeaponBlocked);
        }
    }
    
    private void HeatWeapon(bool shootsInThisFrame)
    {
        if (shoot && allowMultiShoot)
        {
            // && binds tighter than ||, so a channel laser heats only while
            // Game_UI.channelLaserBlocked is false, and other types always heat.
            if (weaponType == WeaponType.ChannelLaser && !Game_UI.channelLaserBlocked || weaponType != WeaponType.ChannelLaser)
            {
                // A held multi-shot weapon heats continuously, so heatingRate is the seconds to
                // full heat: 4 gives 0.25 per second. This also runs on frames where the shot
                // delay or the block kept the weapon from firing.
                overheat += Time.deltaTime / heatingRate;
            }
        }
        else if (shootsInThisFrame)
        {
            if (weaponType == WeaponType.ChannelLaser && !Game_UI.channelLaserBlocked || weaponType != WeaponType.ChannelLaser)
            {
                // A single-shot weapon adds heatingRate per volley, so here it is a fraction: 0.25
                // overheats after four volleys.
                overheat += heatingRate;
            }
        }
    }

    private void CoolDown(bool shootsInThisFrame)
    {
        if (overheat >= 1)
        {
            isBlocked = true;
        }
        
        if (isBlocked || !shootsInThisFrame && !shoot)
        {
            // Cools while blocked or idle; coolingRate is the seconds from full heat to zero, so 2
            // clears full heat in 2 seconds.
            overheat -= Time.deltaTime / coolingRate;
        }

        if (isBlocked && overheat <= 0)
        {
            isBlocked = false;
        }

        if (equipmentType == EquipmentType.SECONDARY_WEAPON && Data.ammoCount <= 0)
        {
            isBlocked = false;
        }

        if (cannons.Length > 0 && cannons[0] is ChannelLaserGun && tTarget_new == null)
        {
            isBlocked = false;
        }

        // Clamping after every change keeps overheat within 0 to 1 for the UI bar, even when a
        // volley adds more than the room left.
        overheat = Mathf.Clamp01(overheat);
    }

    private IEnumerator MultiShootDelay()
    {
        isMultiShootReady = false;
        yield return new WaitForSeconds(multiShootDelay);
        isMultiShootReady = true;
    }
}
