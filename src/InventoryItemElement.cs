/*
 * Collectible objective element that behaves like the coin pickup: it hops out along a curve,
 * spins when shouldRotate is set, and is pulled toward the player ship while its model shrinks.
 * Collect reports the element's pref to ObjectiveManager and leaves removal to the required
 * DestroyMe component.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DestroyMe))]
public class InventoryItemElement : InventoryItem {
	public float distanceToPlayer = 0f;

	public float snapDistance = 500f;
	public float maxSnapSpeed = 10f;
	public float rotateSpeed = 200f;

	public AnimationCurve ElementAnimation;

	public Transform element;
	public GameObject[] particles;
	public GameObject collectedParticle;
    [SerializeField]
    private bool shouldRotate = true;

    private float time;

	private Transform player;

	private float snapSpeed;
	private float scale;

	private float x_pos;
	private float z_pos;

	private Animation elementJumpingAnim;

	private IEnumerator Start() 
	{
		yield return new WaitForSeconds(Random.Range(0f, 1f));

		var startPos = transform.position;

		elementJumpingAnim = element.GetComponent<Animation>();
		if (elementJumpingAnim != null)
		{
			elementJumpingAnim.Play();
		}

		for (int i = 0; i < particles.Length; i++) 
		{
			particles[i].SetActive(true);
		}

		// The ship is looked up once here; until then Update only spins.
		player = FindObjectOfType<PlayerShip>().transform;

		var randomPos = Random.insideUnitCircle * coneValue;

		x_pos = startPos.x;
		z_pos = startPos.z;

		// As with the coin, drift uses time clamped to one second while height follows the curve
		// to its last key.
		while(time < ElementAnimation.keys[ElementAnimation.keys.Length - 1].time)
		{
			float progress = Mathf.Clamp(time, 0f, 1f);
			x_pos = Mathf.Lerp(startPos.x, startPos.x + randomPos.x, progress);
			z_pos = Mathf.Lerp(startPos.z, startPos.z + randomPos.y, progress);

			transform.position = new Vector3(
				x_pos, 
				startPos.y + ElementAnimation.Evaluate(time),
				z_pos);
			
			time += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
		}
	}

	protected override void Update()
	{
        if (shouldRotate)
        {
            transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);
        }
		
		if (player == null)
		{
			return;
		}

		distanceToPlayer = Vector3.Distance(player.position, transform.position);

		if (distanceToPlayer >= snapDistance) 
		{
			return;
		}

		var target = (transform.position - player.position).normalized;
		var scaling = 1f - (distanceToPlayer / snapDistance);

		snapSpeed = -Mathf.Lerp(snapSpeed, maxSnapSpeed, scaling);
		// scale eases 70% toward scaling and is clamped to 0.3–1, e.g. from 0.3 with scaling 0.9
		// it becomes 0.72.
		scale = Mathf.Lerp(scale, scaling, 0.7f);
		scale = Mathf.Clamp(scale, 0.3f, 1f);

		transform.Translate(target * snapSpeed, Space.World);
		element.localScale = new Vector3(scale, scale, scale);
	}

	protected override void Collect()
	{
		collectedParticle.SetActive(true);
		collectedParticle.transform.SetParent(null);
		Destroy(collectedParticle.gameObject, 2.0f);

		// The prefab reference in pref is reported rather than this spawned instance.
		ObjectiveManager.OnElementCollected(pref);
		SoundSystem.Play2DOneShot(SoundId.ItemCollected);

        // Removal goes through DestroyMe; a missing component only logs an error and the object
        // stays.
        var destroyMe = this.GetComponent<DestroyMe>();
        if(destroyMe == null){
            Debug.LogError("DestroyMe not found!");
        }
        else
        {
            destroyMe.OnDestroyMe();
        }
	}
}
