/*
 * Forwards the sibling Pathway's move-stopped event to a UnityEvent while enabled, subscribing on
 * enable and unsubscribing on disable.
 */
using UnityEngine;
using UnityEngine.Events;

public class AfterPathStopMakeAction : MonoBehaviour {

	public UnityEvent action;

	private Pathway pathway;

	private void OnEnable()
	{
		pathway = GetComponent<Pathway>();
		pathway.OnMoveStoped += action.Invoke;
	}

	private void OnDisable()
	{
		pathway.OnMoveStoped -= action.Invoke;
	}

}
