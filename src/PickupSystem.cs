/*
 * Only holds a pickup button reference; it defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using PlanetWars.Player;

public class PickupSystem : MonoBehaviour {

	public GameObject pickupButton;
	public PickupSystem () {
		
	}
}
