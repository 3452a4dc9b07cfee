/*
 * Spawns copies of the listed item prefabs at this object's position and rotation when Run is
 * called, and points each copy's pref back to its source prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyActionManager : MonoBehaviour
{

	public bool onlyOne;
	public List<InventoryItem> DestroyActions = new List<InventoryItem>();
	public int minValue = 1;
	public int maxValue = 1;

	public void Run()
	{
		if (DestroyActions == null || DestroyActions.Count == 0) {
			return;
		}
		if (onlyOne) {
			// Integer Range excludes its upper bound, so this yields 0 or 1, giving an even chance
			// of spawning the first entry.
			bool needInstante = UnityEngine.Random.Range(0, 2) >= 1;
			if (needInstante) {
				GameObject go = MonoBehaviour.Instantiate (DestroyActions [0].gameObject, this.transform.position, this.transform.rotation);
				go.GetComponent<InventoryItem> ().pref = DestroyActions [0];
			}
		} else {
			for (int i = 0; i < DestroyActions.Count; i++) {
				// The upper bound is excluded, so min 1 and max 3 gives 1 or 2 copies; equal
				// bounds give exactly min.
				int currval = UnityEngine.Random.Range (minValue, maxValue);
				for (int j = 0; j < currval; j++) {
					GameObject go = MonoBehaviour.Instantiate (DestroyActions [i].gameObject, this.transform.position, this.transform.rotation);
					go.GetComponent<InventoryItem> ().pref = DestroyActions [i];
				}
			}
		}
	}
}
