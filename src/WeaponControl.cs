/*
 * Connects shooting input to the ship's weapons. The static Action fields act as global buttons
 * that other code invokes. While enabled, this component listens to them, sets the shoot flag on
 * the selected primary or secondary Weapon, and aims it by casting from the main camera toward
 * CamLookAtPoint. Weapon switching cycles through lists gathered from child Weapon components, and
 * Start announces that the weapons are ready through OnWeaponInit.
 */
using System.Collections;
using System.Collections.Generic;
using PlanetWars;
using PlanetWars.Enemies;
using UnityEngine;
using System;
using PlanetWars.NewUI;

public class WeaponControl : MonoBehaviour
{
    /// <summary>
    /// All these actions start as empty delegates, so invoking them with no subscribers does
    /// nothing.
    /// </summary>
    public static Action OnPrimaryButtonDown = delegate { };
    public static Action OnPrimaryButtonUp = delegate { };

    public static Action OnSecondaryButtonDown = delegate { };
    public static Action OnSecondaryButtonUp = delegate { };

    public static Action<EquipmentType> OnWeaponChangeButtonDown = delegate { };
    public static Action<EquipmentType> OnWeaponChange = delegate { };

    public static Action<bool> OnShoot = delegate { };
    
    [NonSerialized]
    public Weapon primaryWeapon;
    [NonSerialized]
    public Weapon secondaryWeapon;
    
    public int currentPrimaryGunID;
    public int currentSecondaryGunID;
    
    [SerializeField]
    private bool isTutorialShip = false;
    
    public Transform CamLookAtPoint;

    public LayerMask EnemyLayer;
    
    public List<Weapon> primaryWeapons = new List<Weapon>();
    public List<Weapon> secondaryWeapons = new List<Weapon>();

    private float sphereRayRadius;
    /// <summary>
    /// Aim range for both weapons. It starts at 1000 and is replaced by the primary weapon's
    /// rayDistance on each primary switch.
    /// </summary>
    private float rayDistance = 1000;
    /// <summary>
    /// The sphere cast radius is this fraction of the distance to the first thing the precise ray
    /// hits.
    /// </summary>
    public float sphereRayRadiusMultiplier = 0.06f;
    
    public int GetWeaponCount(EquipmentType weaponType)
    {
        return (weaponType == EquipmentType.PRIMARY_WEAPON) ? primaryWeapons.Count : secondaryWeapons.Count;
    }
    
    public Weapon GetPrimaryWeapon(int currentPrimaryGunID)
    {
        // Returns null for an index at or past the end; the index must not be negative.
        return primaryWeapons.Count > currentPrimaryGunID ? primaryWeapons[currentPrimaryGunID] : null;
    }
    
    public Weapon GetSecondaryWeapon(int currentSecondaryGunID)
    {
        return secondaryWeapons.Count > currentSecondaryGunID ? secondaryWeapons[currentSecondaryGunID] : null;
    }

    public static event Action OnWeaponInit;
    
    private void OnEnable()
    {
        OnPrimaryButtonDown += HandleOnPrimaryButtonDown;
        OnPrimaryButtonUp += HandleOnPrimaryButtonUp;

        OnSecondaryButtonDown += HandleOnSecondaryButtonDown;
        OnSecondaryButtonUp += HandleOnSecondaryButtonUp;

        OnWeaponChangeButtonDown += HandleOnWeaponChange;

        ObjectiveManager.OnMissionEnd += HandleOnMissionEnd;

    }

    private void OnDisable()
    {
        OnPrimaryButtonDown -= HandleOnPrimaryButtonDown;
        OnPrimaryButtonUp -= HandleOnPrimaryButtonUp;

        OnSecondaryButtonDown -= HandleOnSecondaryButtonDown;
        OnSecondaryButtonUp -= HandleOnSecondaryButtonUp;

        OnWeaponChangeButtonDown -= HandleOnWeaponChange;

        ObjectiveManager.OnMissionEnd -= HandleOnMissionEnd;
        
        StopAllCoroutines();
    }

    private IEnumerator Start()
    {
        // Waits until the end of the first frame, after that frame's Start calls have run, before
        // collecting weapons.
        yield return new WaitForEndOfFrame();
        
        // A tutorial ship skips the lookup and uses the lists as assigned in the Inspector.
        if (!isTutorialShip)
        {
            FindWeapons();
        }

        primaryWeapon = GetPrimaryWeapon(0);
        secondaryWeapon = GetSecondaryWeapon(0);

        
        // If nothing ever subscribes, the coroutine waits until the component is disabled, where
        // StopAllCoroutines ends it.
        yield return new WaitUntil(() => OnWeaponInit != null);
        
        OnWeaponInit.Invoke();

        if (secondaryWeapon)
        {
            SecondaryWeaponButton_New.OnSecondaryWeaponAmmoUpdate.Invoke(secondaryWeapon.Data.ammoCount);
        }
    }

    private void FindWeapons()
    {
        // The parameterless call skips inactive objects; list order follows the hierarchy and sets
        // the switching order.
        var weapons = transform.GetComponentsInChildren<Weapon>();
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] != null  && weapons[i].equipmentType == EquipmentType.PRIMARY_WEAPON)
            {
                primaryWeapons.Add(weapons[i]);
            }
            else if (weapons[i].equipmentType == EquipmentType.SECONDARY_WEAPON)
            {
                secondaryWeapons.Add(weapons[i]);
            }
        }
    } 
     
    private void Update()
    {
        UpdatePrimaryButton();
    }

    private void HandleOnWeaponChange(EquipmentType equipmentType)
    {
        // Both triggers are released first, so no weapon keeps firing across a switch.
        HandleOnPrimaryButtonUp();
        HandleOnSecondaryButtonUp();

        if (equipmentType == EquipmentType.PRIMARY_WEAPON)
        {
            currentPrimaryGunID++;
            // Wraps around: with 3 primary weapons, index 2 steps to 3 and is reset to 0. With no
            // weapons the index becomes 0, the lookup returns null and the method returns before
            // OnWeaponChange is raised.
            if (currentPrimaryGunID >= GetWeaponCount(EquipmentType.PRIMARY_WEAPON))
            {
                currentPrimaryGunID = 0;
            }

            primaryWeapon = GetPrimaryWeapon(currentPrimaryGunID);
            if (primaryWeapon == null)
            {
                Debug.LogError("Cannot switch primary weapon to: " + currentPrimaryGunID + " Array Index Is Out Of Range");
                return;
            }

            rayDistance = primaryWeapon.rayDistance;
            
            primaryWeapon.OnWeaponChange();
            
            if (!primaryWeapon.gameObject.activeSelf)
            {
                primaryWeapon.gameObject.SetActive(true);
            }
            
            Debug.Log("Switched primary weapon to: " + currentPrimaryGunID);
        } 
        else if (equipmentType == EquipmentType.SECONDARY_WEAPON)
        {
            currentSecondaryGunID++;
            if (currentSecondaryGunID >= GetWeaponCount(EquipmentType.SECONDARY_WEAPON))
            {
                currentSecondaryGunID = 0;
            }
            
            secondaryWeapon = GetSecondaryWeapon(currentSecondaryGunID);
            if (secondaryWeapon == null)
            {
                Debug.LogError("Cannot switch secondary weapon to: " + currentSecondaryGunID + " Array Index Out Of Range");
                return;
            }

            secondaryWeapon.OnWeaponChange();
            
            if (!secondaryWeapon.gameObject.activeSelf)
            {
                secondaryWeapon.gameObject.SetActive(true);
            }
            
            SecondaryWeaponButton_New.OnSecondaryWeaponAmmoUpdate.Invoke(secondaryWeapon.Data.ammoCount);
            
            Debug.Log("Switched secondary weapon to: " + currentSecondaryGunID);
        }
        else
        {
            Debug.LogError("Weapon type not supported yet!");
        }

        // Raised for every type, including the unsupported one logged above, unless a null weapon
        // returned earlier.
        OnWeaponChange(equipmentType);
    }
    
    private void HandleOnPrimaryButtonDown()
    {
        if (primaryWeapon == null)
        {
            return;
        }

        primaryWeapon.shoot = true;
        // Aims at once on press rather than waiting for the next Update.
        Shoot(EquipmentType.PRIMARY_WEAPON);
    }
    
    private void HandleOnPrimaryButtonUp()
    {
        if (primaryWeapon == null)
        {
            return;
        }
        
        primaryWeapon.shoot = false;
        // Ends the aim-point signal that Weapon raises with OnShoot(true); releasing the secondary
        // does not send it.
        OnShoot?.Invoke(false);
    }

    private void UpdatePrimaryButton()
    {
        if (primaryWeapon == null || !primaryWeapon.shoot)
        {
            return;
        }

        Shoot(EquipmentType.PRIMARY_WEAPON);
    }

    private void HandleOnSecondaryButtonDown()
    {
        if (secondaryWeapon == null)
        {
            return;
        }

        secondaryWeapon.shoot = true;
        // This is the only aim the secondary weapon gets: Update re-aims just the primary, so a
        // held secondary keeps the target taken on press.
        Shoot(EquipmentType.SECONDARY_WEAPON);
    }
    
    private void HandleOnSecondaryButtonUp()
    {
        if (secondaryWeapon == null)
        {
            return;
        }
        
        secondaryWeapon.shoot = false;
    }
    
    private void Shoot(EquipmentType weaponType)
    {   
        var dir = (CamLookAtPoint.position - Camera.main.transform.position).normalized;
        
        var preciseTarget = GetPreciseTarget(dir);
        // Example: with the first hit 200 units away and a multiplier of 0.06, the sphere radius
        // is 12. A miss gives radius 0, so the sphere cast then acts like a ray.
        sphereRayRadius = preciseTarget.distance * sphereRayRadiusMultiplier;
        Physics.SphereCast(Camera.main.transform.position, sphereRayRadius, dir, out RaycastHit hit, rayDistance, EnemyLayer, QueryTriggerInteraction.Ignore);
        
        if (hit.collider != null)
        {
            if (hit.distance <= 0)
            {
                hit.point = Camera.main.transform.position + dir * rayDistance;
            }
            
            GetCurrentWeapon(weaponType).target = hit.point;
            Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red);
            
            var basicEnemy = hit.collider.gameObject.GetComponent<DestructibleObject>();
            if (basicEnemy != null)
            {
                // A static target gets the nearest point on its collider bounds to the hit,
                // instead of the hit point, and no tracked transform.
                if (isTargetStatic(basicEnemy))
                {
                    var col = basicEnemy.GetComponent<Collider>();
                    if (col != null)
                    {
                        Vector3 closesPoint = col.ClosestPointOnBounds(hit.point);
                        GetCurrentWeapon(weaponType).target = closesPoint;
                        GetCurrentWeapon(weaponType).tTarget_new = null;
                    }
                }

                // Runs after the static case, so a homing weapon tracks EnemySnapPoint even on a
                // static target.
                if (GetCurrentWeapon(weaponType).homing)
                {
                    GetCurrentWeapon(weaponType).tTarget_new = basicEnemy.EnemySnapPoint;
                }
            }
            else
            {
                // A hit on something that is not a DestructibleObject clears tracking but keeps
                // the hit point as the target.
                GetCurrentWeapon(weaponType).tTarget_new = null;
            }
        }
        else
        {
            // A miss aims at the point rayDistance straight ahead.
            Vector3 endHit = Camera.main.transform.position + dir * rayDistance;
            GetCurrentWeapon(weaponType).target = endHit;
            GetCurrentWeapon(weaponType).tTarget_new = null;
        }
    }

    private Weapon GetCurrentWeapon(EquipmentType weaponType)
    {
        return weaponType == EquipmentType.PRIMARY_WEAPON ? primaryWeapon : secondaryWeapon;
    }

    private bool isTargetStatic(DestructibleObject basicEnemy)
    {
        GameObject go = basicEnemy.gameObject;
        // Only a MovableEnemy on the same GameObject as the DestructibleObject makes it count as
        // moving.
        return !go.GetComponent<MovableEnemy>();
    }

    private RaycastHit GetPreciseTarget(Vector3 dir)
    {
        Physics.Raycast(Camera.main.transform.position, dir, out RaycastHit hit, rayDistance, EnemyLayer, QueryTriggerInteraction.Ignore);
        
        // A raycast miss leaves distance at 0, so the point is placed at full range; the sphere
        // radius, taken from the distance, stays 0.
        if (hit.distance <= 0)
        {
            hit.point = Camera.main.transform.position + dir * rayDistance;
        }
        return hit;
    }

    private void HandleOnMissionEnd(bool success)
    {
        // Only the primary trigger is released, whatever success is.
        HandleOnPrimaryButtonUp();
    }
}
