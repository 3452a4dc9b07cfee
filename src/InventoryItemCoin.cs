/*
 * Drives a spawned coin pickup that picks one of three denominations, hops outward along an
 * animation curve, spins, and is pulled toward the player ship when close. Start runs as a
 * coroutine that finds the ship and sets the value, Update spins and attracts each frame, and
 * Collect, called by the base class, pays out and removes the coin.
 */
using System.Collections;
using UnityEngine;

public class InventoryItemCoin : InventoryItem
{
    public float distanceToPlayer = 0f;

    public float snapDistance = 500f;
    public float maxSnapSpeed = 10f;
    public float rotateSpeed = 100f;

    public ECoinValues addCoinValue;

    public AnimationCurve CoinAnimation;

    public Transform coin;
    public GameObject[] coins;
    public GameObject[] particles;
    public GameObject collectedParticle;

    private float time;

    private Transform player;

    private float snapSpeed;
    private float scale;

    private float x_pos;
    private float z_pos;

    private Animation coinJumpingAnim;

    public int coinValue = 0;

    private IEnumerator Start()
    {
        // A random delay of up to one second staggers coins spawned together.
        yield return new WaitForSeconds(Random.Range(0f, 1f));

        var startPos = transform.position;

        coinJumpingAnim = coin.GetComponent<Animation>();
        if (coinJumpingAnim != null)
        {
            coinJumpingAnim.Play();
        }

        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                particles[i].SetActive(true);
            }
        }

        var playerShip = FindObjectOfType<PlayerShip>();
        player = playerShip != null ? playerShip.transform : null;

        foreach (var coinGO in coins)
        {
            if (coinGO != null)
            {
                coinGO.SetActive(false);
            }
        }

        // Integer Random.Range excludes the max, so the index is 0, 1 or 2; it picks both the
        // visible model and the value enum.
        coinValue = Random.Range(0, 3);

        if (coins[coinValue] != null)
        {
            coins[coinValue].SetActive(true);
        }

        switch (coinValue)
        {
            case 0:
                addCoinValue = ECoinValues.COIN_VALUE_1;
                break;
            case 1:
                addCoinValue = ECoinValues.COIN_VALUE_5;
                break;
            case 2:
                addCoinValue = ECoinValues.COIN_VALUE_10;
                break;
            default:
                addCoinValue = ECoinValues.COIN_VALUE_1;
                break;
        }

        // A random point within coneValue of the start; its y component is used as the z offset.
        var randomPos = Random.insideUnitCircle * coneValue;

        x_pos = startPos.x;
        z_pos = startPos.z;

        if (CoinAnimation != null && CoinAnimation.keys != null)
        {
            while (time < CoinAnimation.keys[CoinAnimation.keys.Length - 1].time)
            {
                // Horizontal drift finishes after one second while height keeps following the
                // curve until its last key, e.g. a 1.5 s curve reaches the full offset at 1 s and
                // keeps moving vertically for the remaining 0.5 s.
                float progress = Mathf.Clamp(time, 0f, 1f);
                x_pos = Mathf.Lerp(startPos.x, startPos.x + randomPos.x, progress);
                z_pos = Mathf.Lerp(startPos.z, startPos.z + randomPos.y, progress);

                transform.position = new Vector3(
                    x_pos,
                    startPos.y + CoinAnimation.Evaluate(time),
                    z_pos);

                time += Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }
        }
    }

    protected override void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);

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
        // scaling is 1 at the player and 0 at snapDistance; at 250 of 500 it is 0.5.
        var scaling = 1f - (distanceToPlayer / snapDistance);

        // Negating the eased speed makes Translate along the player-to-coin direction move the
        // coin toward the player; from 0 with scaling 0.5 and max 10 it moves 5 units this frame.
        snapSpeed = -Mathf.Lerp(snapSpeed, maxSnapSpeed, scaling);
        scale = Mathf.Lerp(scale, scaling, 0.7f);
        scale = Mathf.Clamp(scale, 0.3f, 1f);

        transform.Translate(target * snapSpeed, Space.World);
    }

    protected override void Collect()
    {
        collectedParticle.SetActive(true);
        // Detached so the burst outlives the coin destroyed below.
        collectedParticle.transform.SetParent(null);
        Destroy(collectedParticle.gameObject, 2.0f);

        SelfCreatedSingleton<GameManager>.Instance.AddLevelCoins((int)addCoinValue);
        PlayerData.AddGold((int)addCoinValue);

        SoundSystem.Play2DOneShot(SoundId.GoldCollected);
        Destroy(gameObject);
    }
}
