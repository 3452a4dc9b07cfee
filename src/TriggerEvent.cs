/*
 * Broadcasts this object's own collider, through one static delegate shared by every instance,
 * when a Player-tagged collider enters it.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour
{
	public delegate void onTriggerEnterEvent(Collider coll);

	public static onTriggerEnterEvent OnTriggerEnterEvent;

	Collider coll;

    void OnEnable()
    {
		coll = GetComponent<Collider>();
    }

	void OnTriggerEnter(Collider collider)
	{
		if(OnTriggerEnterEvent != null && coll != null){
			if (collider.gameObject.CompareTag("Player")) {
				OnTriggerEnterEvent(coll);
			}
		}
	}
}
