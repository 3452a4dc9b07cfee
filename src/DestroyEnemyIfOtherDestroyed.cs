/*
 * Destroys its own object once enough of the listed destructible objects report destruction. Start
 * hooks each tracked object's DestroyMe event, and each report increments a counter. OnDestroy
 * unhooks the same events.
 */
using System.Collections.Generic;
using PlanetWars.Enemies;
using UnityEngine;

public class DestroyEnemyIfOtherDestroyed : MonoBehaviour {
    [SerializeField] private List<DestructibleObject> objectsToTracking;
    private DestroyMe destroyMe;
    private int currCount;

    // Use this for initialization
    void Start() {
        this.destroyMe = base.GetComponent<DestroyMe>();

        foreach (var item in objectsToTracking) {
            if (item._DestroyMe != null) {
                item._DestroyMe.OnEnemyBaseDestroy += TracingObjectDestroyed;
            }
        }
    }

    private void OnDestroy() {
        foreach (var item in objectsToTracking) {
            if (item._DestroyMe != null) {
                item._DestroyMe.OnEnemyBaseDestroy -= TracingObjectDestroyed;
            }
        }
    }

    void TracingObjectDestroyed(DestructibleObject trakingObj) {
        currCount++;
        // The threshold is the length of the whole list. For example, three tracked objects
        // trigger OnDestroyMe on the third report.
        if (currCount >= objectsToTracking.Count) {
            destroyMe.OnDestroyMe();
        }
    }
}
