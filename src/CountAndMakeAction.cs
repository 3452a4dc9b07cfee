/*
 * Each Increment call counts up. On reaching countTo the event fires and the count restarts, so
 * countTo 3 fires on every third call.
 */
using UnityEngine;
using UnityEngine.Events;

public class CountAndMakeAction : MonoBehaviour {

	public UnityEvent action;
	
	[SerializeField]
	private int countTo;

	private int counterValue;

	public void Increment()
	{
		counterValue++;
		if (counterValue >= countTo) {
			action.Invoke();
			counterValue = 0;
		}
	}

}
