/*
 * Mirrors the player ship's Pickup overheat value onto this object's Slider every frame, after
 * waiting for the ship to exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlanetWars.Player;

[RequireComponent(typeof(Slider))]
public class TemperatureSliderScript : MonoBehaviour
{
    Slider slider;
    Pickup pickup;

    void OnEnable()
    {
        StartCoroutine(WaitUntilReady());
    }

    IEnumerator WaitUntilReady(){
        yield return new WaitUntil(() => RefsCenter.PlayerShip != null);

        slider = GetComponent<Slider>();
        pickup = RefsCenter.PlayerShip.gameObject.GetComponent<Pickup>();
    }
    			
    void Update ()
    {
        // Until the coroutine finds the ship, or when the ship has no Pickup, the slider is left
        // untouched.
        if ( pickup == null )
            return;

        slider.value = pickup.overheatValue;
    }
}
