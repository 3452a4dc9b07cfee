/*
 * Raises an inspector-set UnityEvent when this component or its GameObject is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;

public class AfterDestroyMakeAction : MonoBehaviour {

	public UnityEvent action;

	void OnDestroy()
	{
		action.Invoke ();
	}
}
