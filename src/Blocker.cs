/*
 * Marker component carrying a single public show flag and no behaviour.
 */
using UnityEngine;

public class Blocker : MonoBehaviour {

	public bool show = false;

}
