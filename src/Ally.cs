/*
 * Puts this object's EnemySnapPoint into the static EnemyTargetingSystem on Start, so enemies can
 * choose it as their nearest target. It is taken out again when the object is destroyed or when
 * DontBeAlly is called.
 */
using PlanetWars.Enemies;
using PlanetWars.Enemies.Targeting;
using UnityEngine;

public class Ally : DestructibleObject, IAlly {
    private void Start() {
        EnemyTargetingSystem.AddEnemyTarget(EnemySnapPoint);
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        EnemyTargetingSystem.RemoveEnemyTarget(EnemySnapPoint);
    }

    public void DontBeAlly() {
        EnemyTargetingSystem.RemoveEnemyTarget(EnemySnapPoint);
    }

    /// <summary>
    /// The hit point and direction are ignored, and the full damage goes to TakeDamage.
    /// </summary>
    public void DealDamage(Vector3 hitPoint, float damage, Vector3 hitDir) {
        TakeDamage(damage);
    }

    protected override void GetScoreValue() {
        // An ally is worth no score.
        scoreValue = 0;
    }
}
