/*
 * Lets the player ship carry an objective's drop, and fails the objective if the weapons overheat
 * while it is carried. A coroutine waits for the ship and its primary weapons, then subscribes to
 * the take-over event and to each weapon's shoot event. When a take-over names this component's
 * objective, the drop is attached to the ship and shots start adding heat, which Update bleeds off
 * every frame.
 */
using System.Collections.Generic;
using SOLRANEX.Camera;
using SOLRANEX.Cameras;
using SOLRANEX.Utils;
using PlanetWars.Player;
using PlanetWars.ObjectiveSystem.SideObjectives;
using UnityEngine;
using  System.Collections;

public class Pickup : MonoBehaviour
{
    [HideInInspector]
    public ObjectiveBase objectiveBase;
    public Vector3 offset;
    private bool hasPickup = false;
    public GameObject GUISlider;
    public float coolingAmount = 0.05f;
    public float overheatMultiplier = 0.05f;
    [HideInInspector]
    public float overheatValue = 0f;
    private GameObject drop;

    void OnEnable()
    {
        StartCoroutine(WaitUntilReady());
    }

    IEnumerator WaitUntilReady(){
        // Carrying state resets on every enable, so shots add no heat until a new take-over.
        hasPickup = false;
        yield return new WaitUntil(() => RefsCenter.PlayerShip != null);
        yield return new WaitUntil(() => !(RefsCenter.PlayerShip.GetPlayerBehaviour<Armament>().primaryWeapons == null));
        RegisterDelegates();
    }

    /// <summary>
    /// A set, so a weapon listed as both primary and special is subscribed only once; OnDisable
    /// walks the same set to unsubscribe.
    /// </summary>
    HashSet<Holder> weaponList = new HashSet<Holder>(); 
    private void RegisterDelegates()
    {
        TakeOverSystem.OnPlayerHasTaken += HandleOnPlayerHasTaken;

        foreach (var item in RefsCenter.PlayerShip.GetPlayerBehaviour<Armament>().primaryWeapons)
        {
            weaponList.Add(item);
        }

        foreach (var item in RefsCenter.PlayerShip.GetPlayerBehaviour<Armament>().specialWeapons)
        {
            weaponList.Add(item);
        }


        foreach (var item in weaponList)
        {
            if (item != null && item.weapon != null)
                item.weapon.OnWeaponShoot += AddOverheat;
        }
    }

    void OnDisable()
    {
        TakeOverSystem.OnPlayerHasTaken -= HandleOnPlayerHasTaken;

        foreach (var item in weaponList)
        {
            if (item != null && item.weapon != null)
                item.weapon.OnWeaponShoot -= AddOverheat;
        }
    }

    void Update()
    { 
        // Cools by coolingAmount per second: at 0.05 a full bar drains in 20 seconds. The clamp
        // also pulls back any value a shot pushed above 1.
        overheatValue -= coolingAmount * Time.deltaTime;
        overheatValue = Mathf.Clamp(overheatValue, 0, 1);
    }

    private void HandleOnPlayerHasTaken ( ObjectiveBase objectiveBase )
    {
        if (this.objectiveBase != objectiveBase)
            return;

        PickupFunc();
    }

    public void AddOverheat(float amount)
    {
        if (!hasPickup)
            return;

        // Example: a shot of amount 2 with multiplier 0.05 adds 0.1, so ten such shots in quick
        // succession reach 1.
        overheatValue += amount * overheatMultiplier;
        if (overheatValue >= 1)
        {
            // Invoked again on every shot while the value stays at or above 1.
            ObjectiveManager.OnObjectiveFailed.Invoke(null);
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Pickup"))
        {
            drop = other.gameObject;
        }

    }

    private void PickupFunc()
    {

        var shipmodelTransform = RefsCenter.PlayerShip.shipModelRoot;
        // The drop is the objective child carrying PickupReferences, whose Start must already have
        // cached its collider and rigidbody.
        drop = objectiveBase.GetComponentInChildren<PickupReferences>().gameObject;
        
        drop.transform.parent = shipmodelTransform;
        drop.transform.localPosition = offset;
        drop.transform.localRotation = shipmodelTransform.transform.localRotation;

        var dropref = drop.GetComponent<PickupReferences>();
        dropref.Collider.SetActive(false);
        dropref.rigidBody.isKinematic = true;

        hasPickup = true;

        Instantiate(GUISlider);
    }
}
