/*
 * While a collider tagged Player stays inside this trigger, the player ship takes damage every
 * frame at a rate of damage per second.
 */
using UnityEngine;

public class DamageOnTrigger : MonoBehaviour {
    [SerializeField]
    private float damage;

    private bool inRange;

    private void LateUpdate() {
        if(inRange) {
            RefsCenter.PlayerShip.DealDamage(RefsCenter.PlayerShip.transform.position, damage * Time.deltaTime, Vector3.zero);
            // Clearing the flag means the next frame deals damage only if OnTriggerStay sets it
            // again.
            inRange = false;
        }
    }

    private void OnTriggerStay(Collider collider) {
        if(collider.CompareTag("Player"))
            inRange = true;
    }
}
