/*
 * Spawns count active copies of the clon object at this transform's position and rotation. It
 * waits startDelay first and spawnDelay between copies. With autorun set it starts in Start;
 * otherwise Spawn must be called.
 */
using System.Collections;
using UnityEngine;

public class SpawnTool : MonoBehaviour {
    [SerializeField] private GameObject clon;

    [SerializeField] private float startDelay = 0, spawnDelay = 0;
    [SerializeField] private int count = 0;
    [SerializeField] private bool autorun;

    void Start() {
        if(autorun)
            Spawn();

        // The coroutine has already paused at its first wait by this point, so clon is inactive
        // before any copy is made. That is why each copy is activated explicitly.
        clon.SetActive(false);
    }

    void OnDestroy() {
        StopAllCoroutines();
    }

    /// <summary>
    /// Each call starts an independent run, so two calls spawn 2 * count copies.
    /// </summary>
    public void Spawn() {
        StartCoroutine(Run());
    }

    IEnumerator Run() {
        yield return new WaitForSeconds(startDelay);

        for(int i = 0; i < count; i++) {
            GameObject obj = Instantiate(clon, transform.position, transform.rotation);
            obj.SetActive(true);

            yield return new WaitForSeconds(spawnDelay);
        }
    }
}
