/*
 * Runs the destruction sequence for an object. It counts achievements and player statistics by
 * enemy type, runs an optional DestroyActionManager, raises static and per-instance destruction
 * events, then destroys or deactivates the object and spawns debris. The type-based branches and
 * the per-instance event depend on RegisterBasicEnemy having stored an enemy. Start waits for the
 * level scene to load before warming the pool for debris when pooling is enabled.
 */
using System;
using System.Collections;
using Hellmade.Sound;
using PlanetWars;
using PlanetWars.Enemies;
using PlanetWars.ObjectPoolSystem;
using UnityEngine;

public class DestroyMe : MonoBehaviour, IObjectPoolElement {
    public static Action OnEnemyBaseDestroyGlobal = () => { };
    public static Action<GameObject, DestructibleObject> OnDestroyObject = (a, b) => { };
    public bool shouldDestroy = true;
    public bool shouldPoolDebris = false;

    public GameObject derbiesPrefab;

    private DestructibleObject basicEnemy;
    [HideInInspector] public DestroyActionManager dam;

    public Action<DestructibleObject> OnEnemyBaseDestroy = a => { };

    private void Start() {
        StartCoroutine(InitObjectPooler());
    }

    public virtual void OnDestroyMe() {
        #region Achievements

        if (basicEnemy is IntelligentEnemy) {
            GameServicesWrapper.IncrementAchievement(10, 1);
            PlayerData.Data.enemiesDestroyed++;
        }

        if (basicEnemy is Building) {
            // A building counts as destroyed unless its debris prefab name ends with the
            // weak-point suffix; a missing debris prefab also counts. The prefab is read from the
            // registered enemy's DestroyMe, not necessarily this one.
            if (basicEnemy.GetComponent<DestroyMe>().derbiesPrefab == null ||
                (basicEnemy.GetComponent<DestroyMe>().derbiesPrefab != null && !basicEnemy.GetComponent<DestroyMe>().derbiesPrefab.name.EndsWith(
                    "WeakPoint_Debris"))) {
                GameServicesWrapper.IncrementAchievement(11, 1);
                PlayerData.Data.buildingDestroyed++;
            }
        }

        if (basicEnemy is PlanetWars.Enemies.AI.Tank) {
            GameServicesWrapper.IncrementAchievement(19, 1);
        }

        #endregion

        // The manager is looked up again here, so one added after Start or through
        // AddDestroyAction is found before running.
        LookForDestroyActionManager();
        RunDestroyAction();

        OnDestroyObject(gameObject, basicEnemy);

        // OnDestroyObject fires even with no registered enemy. The per-instance and global events
        // fire only when one was registered.
        if (basicEnemy) {
            OnEnemyBaseDestroy(basicEnemy);
            OnEnemyBaseDestroyGlobal();
        }

        // Destroy is used only when shouldDestroy is set and debris pooling is off; every other
        // combination deactivates the object. Unity defers Destroy to the end of the frame, so the
        // transform is still readable when debris is placed below.
        if (shouldDestroy && !shouldPoolDebris) {
            Destroy(gameObject);
        } else {
            gameObject.SetActive(false);
        }

        if (derbiesPrefab == null) {
            return;
        }

        GameObject go;

        if (!shouldPoolDebris) {
            go = Instantiate(derbiesPrefab, transform.position, transform.rotation);
        } else {
            go = ObjectPooler.PoolObject(derbiesPrefab, transform.position, transform.rotation, true);
            // Pooled debris takes this object's world scale, while instantiated debris keeps its
            // prefab scale.
            go.transform.localScale = transform.lossyScale;
        }
    }

    void RunDestroyAction() {
        if (dam != null) {
            dam.Run();
        }
    }

    public void AddDestroyAction() {
        gameObject.AddComponent<DestroyActionManager>();
        LookForDestroyActionManager();
    }

    public void RegisterBasicEnemy(DestructibleObject basicEnemy) {
        this.basicEnemy = basicEnemy;
    }

    public void LookForDestroyActionManager() {
        dam = GetComponent<DestroyActionManager>();
    }

    public IEnumerator InitObjectPooler() {
        if (Singleton<LevelManager>.Instance) {
            // When a LevelManager exists, pool setup waits until its scene is loaded. Without one
            // it proceeds immediately.
            yield return new WaitUntil(() => Singleton<LevelManager>.Instance.isSceneLoaded);
        }

        if (derbiesPrefab != null && shouldPoolDebris) {
            ObjectPooler.Init(derbiesPrefab, 1);
        }
    }
}
