/*
 * Removes its GameObject from the connected objective when destroyed.
 */
using UnityEngine;


public class ObjectiveListener : MonoBehaviour
{
	public Objective connectedObjective;

	private void OnDestroy()
	{
		connectedObjective.RemoveMe(gameObject);
	}
}
