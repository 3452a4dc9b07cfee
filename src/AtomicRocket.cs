/*
 * When a Player-tagged collider enters this trigger while a player ship exists, explodes that ship
 * and destroys this rocket after rocketDestroyDelay seconds.
 */
using UnityEngine;

public class AtomicRocket : MonoBehaviour 
{
	[SerializeField] private float rocketDestroyDelay = 0.1f;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player") && RefsCenter.PlayerShip != null) 
		{
			RefsCenter.PlayerShip.ExplodePlayer ();
			Destroy (gameObject, rocketDestroyDelay);
		}
	}
}
