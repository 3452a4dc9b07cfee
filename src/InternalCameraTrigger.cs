/*
 * Re-exposes this collider's Unity trigger callbacks as public actions, so another object can
 * react to them. Each callback is forwarded only when a handler is attached.
 */
using UnityEngine;

public class InternalCameraTrigger : MonoBehaviour
{
    public System.Action<Collider> OnInternalTriggerEnter;
    public System.Action<Collider> OnInternalTriggerStay;
    public System.Action<Collider> OnInternalTriggerExit;

    void OnTriggerEnter(Collider collider)
    {
        if (OnInternalTriggerEnter != null)
        {
            OnInternalTriggerEnter(collider);
        }
    }
    void OnTriggerStay(Collider collider)
    {
        if (OnInternalTriggerStay != null)
        {
            OnInternalTriggerStay(collider);
        }
    }
    void OnTriggerExit(Collider collider)
    {
        if (OnInternalTriggerExit != null)
        {
            OnInternalTriggerExit(collider);
        }
    }
}
