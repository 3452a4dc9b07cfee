/*
 * Raises a UnityEvent when a collider enters this trigger and its tag matches the name of the
 * chosen enum value, which is passed to CompareTag. It fires only when this object has its own
 * Collider.
 */
using UnityEngine;
using UnityEngine.Events;

public class AfterTriggerMakeAction : MonoBehaviour {

	public enum triggeringGameobjectTag
	{
		Player,
		Ally,
		Enemy,
		Missile
	}
	public triggeringGameobjectTag currentTag;

	public delegate void onTriggerEnterEvent(Collider coll);

	public UnityEvent action;

	private Collider coll;

    private void OnEnable()
    {
        coll = GetComponent<Collider>();
    }

	void OnTriggerEnter (Collider collider)
	{
        if (coll != null && collider.gameObject.CompareTag(currentTag.ToString()))
        {
            action.Invoke();
        }
	}
}
