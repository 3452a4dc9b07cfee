/*
 * Destroys its own object through the sibling DestroyMe once the destructible object spawned by
 * the referenced ObjectiveObject is destroyed. Start subscribes to the spawn event. Each spawn
 * stores that object and hooks its OnEnemyBaseDestroy, and OnDestroy unhooks the stored one.
 */
using PlanetWars.Enemies;
using UnityEngine;

public class DestroyEnemyIfLastChildDestroyed : MonoBehaviour {
    DestroyMe m_destroyMe;
    public ObjectiveObject objectiveObject;
    private DestructibleObject destructibleChild;

    void Start() {
        this.m_destroyMe = base.GetComponent<DestroyMe>();

        objectiveObject.OnObjectiveSpawned += HandleObjectiveSpawned;
    }

    void HandleObjectiveSpawned(DestructibleObject obj) {
        destructibleChild = obj;

        destructibleChild._DestroyMe.OnEnemyBaseDestroy += TracingObjectDestroyed;
    }

    private void OnDestroy() {
        if (destructibleChild) {
            destructibleChild._DestroyMe.OnEnemyBaseDestroy -= TracingObjectDestroyed;
        }
    }

    void TracingObjectDestroyed(DestructibleObject trakingObj) {
        // The check skips objects with no DestroyMe component, where GetComponent returned null.
        if (this.m_destroyMe) {
            this.m_destroyMe.OnDestroyMe();
        }
    }
}
