/*
 * A collectible in an arena: when something tagged Player enters its trigger, it gives the player
 * ship one of three boosts, announces the kind and removes itself. Health and shield go through
 * the ship's hp manager; speed is a timed change of the controller's speedMultiplier.
 */
using System;
using System.Collections;
using PlanetWars.Player;
using UnityEngine;

/// <summary>
/// A pickup of an arena level: flown into, it gives health, the shield or speed, and
/// OnArenaPickupCollected tells which kind was collected.
/// </summary>
public class ArenaPickup : MonoBehaviour
{
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked with no listeners.
    /// </summary>
    public static Action<ArenaPickupType> OnArenaPickupCollected = delegate { };

    [SerializeField]
    private ArenaPickupType pickupType;
    [SerializeField]
    private int healthPercent = 50;
    [SerializeField]
    private float speedMultiplier = 1.5f;
    [SerializeField]
    private float speedTime = 10f;

    /// <summary>
    /// Set before acting, so another trigger entry before Destroy takes effect at the end of the
    /// frame gives nothing.
    /// </summary>
    private bool collected;

    private void OnTriggerEnter(Collider coll)
    {
        if (collected || !coll.CompareTag("Player"))
        {
            return;
        }
        collected = true;
        PlayerShip ship = RefsCenter.PlayerShip;
        if (pickupType == ArenaPickupType.HEALTH)
        {
            // healthPercent is handed on as it is, 50 by default.
            ship.GetPlayerBehaviour<PlayerHpManager>().AddBonusHp(healthPercent);
        }
        else if (pickupType == ArenaPickupType.SHIELD)
        {
            ship.GetPlayerBehaviour<PlayerHpManager>().AddBonusShield();
        }
        else
        {
            PlayerControler controler = ship.GetPlayerBehaviour<PlayerControler>();
            // The coroutine runs on the controller, not on this object, so it keeps running after
            // this pickup is destroyed below and still restores the speed.
            controler.StartCoroutine(SpeedUp(controler));
        }
        OnArenaPickupCollected(pickupType);
        Destroy(gameObject);
    }

    private IEnumerator SpeedUp(PlayerControler controler)
    {
        controler.speedMultiplier = speedMultiplier;
        yield return new WaitForSeconds(speedTime);
        // Set back to 1 once speedTime seconds have passed, 10 by default.
        controler.speedMultiplier = 1f;
    }
}
