/*
 * Caches this object's Rigidbody and first child, which Pickup disables and freezes when attaching
 * it.
 */
using UnityEngine;

public class PickupReferences : MonoBehaviour {

	[HideInInspector]
	public Rigidbody rigidBody;
	[HideInInspector]
	public GameObject Collider;
	// Use this for initialization
	void Start () {
		rigidBody = GetComponent<Rigidbody>();
		Collider = transform.GetChild(0).gameObject;
	}	
}
