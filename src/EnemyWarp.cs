/*
 * Moves the object along its facing direction toward a point forward units ahead, at full speed
 * for the first 80% of the way and one fifth of that speed for the rest, then disables itself.
 */
using UnityEngine;

public class EnemyWarp : MonoBehaviour {

	public float forward;
	public float speed;
	private float step;
	bool directionForward = false;
	Vector3 dest1;
	Vector3 dest2;
	Vector3 drawDest1;
	Vector3 drawDest2;



	// Use this for initialization
	void Start () {
	// With forward 10, starting at z 0 and facing +z, dest1 is at z 8 and dest2 at z 10.
	dest1 = gameObject.transform.position + transform.forward * forward * 0.8f;
	dest2 = gameObject.transform.position + transform.forward * forward;
	if (gameObject.transform.position.z < dest1.z) {
			directionForward = true;
		}
		else if(gameObject.transform.position.z > dest1.z) {
			directionForward = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Only z is compared, so the phases are judged along z alone; once neither range matches,
		// the component turns off.
		if ((directionForward == true && gameObject.transform.position.z < dest1.z) || (directionForward == false && gameObject.transform.position.z > dest1.z))
			step = speed * Time.deltaTime;
		else if ((directionForward == true && gameObject.transform.position.z >= dest1.z - 1 & gameObject.transform.position.z < dest2.z) ||
			(directionForward == false && gameObject.transform.position.z <= dest1.z + 1 & gameObject.transform.position.z > dest2.z)) {
			step = ((speed) / 5) * Time.deltaTime;
		}
		else {
			this.enabled = false;
		}
		transform.position = Vector3.MoveTowards(transform.position, dest2, step);

	}
}
