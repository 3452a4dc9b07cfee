/*
 * Deals area damage each time the object is enabled. Every DestructibleObject inside a sphere of
 * radius around the object takes damage, whether it is found on a collider or through an
 * EnemyBasePointer. Hits from a cannon whose exact type is RocketGun also pass a second value that
 * grows with the target's distance from the centre.
 */
using PlanetWars.Enemies;
using PlanetWars.Player.ShootingSystem;
using UnityEngine;

using System.Collections.Generic;

public class Explode : MonoBehaviour
{
	[HideInInspector]
	public CannonBase cannon;
	public float radius;
	[HideInInspector]
	public float damage;

    protected Collider[] colliders;
    /// <summary>
    /// Holds the objects already damaged by this blast, so an object with several colliders in
    /// range is hit only once.
    /// </summary>
    protected HashSet<DestructibleObject> enemyBaseWithAddedDamege;

    public ParticleSystem ShockWaveParticle;

    private void OnEnable()
    {
        StartExplode();
    }

    protected virtual void StartExplode()
    {
        if (ShockWaveParticle != null)
        {
            var main = ShockWaveParticle.main;
            main.startSize = radius * 5f;
        }
        Vector3 sourcePos = transform.position;
        colliders = Physics.OverlapSphere(sourcePos, radius);
        enemyBaseWithAddedDamege = new HashSet<DestructibleObject>();
				
        foreach (Collider collider in colliders)
        {
            if (collider == null)
            {
                continue;
            }
					
            var go = collider.gameObject;

            DestructibleObject enemyBase = go.GetComponent<DestructibleObject>();
            if (enemyBase == null)
            {
                enemyBase = TryGetEnemyBaseFromPointer(go);
            }

            // The type check matches only objects whose runtime type is exactly Ally, not
            // subclasses of it.
            if (enemyBaseWithAddedDamege.Contains(enemyBase) || enemyBase == null || typeof(Ally) == enemyBase.GetType())
            {
                continue;
            }

            enemyBaseWithAddedDamege.Add(enemyBase);
            if (cannon != null && cannon.GetType().Equals(typeof(RocketGun)))
            {
                float calculatedDamage = GetCalculatedDamage(enemyBase.transform.position);
                // Example: with damage 100 and radius 10, a target 5 away gets 50 from
                // GetCalculatedDamage, so the extra value is (1 - 0.5) / 2 = 0.25. It ranges from
                // 0 at the centre to 0.375 at three quarters of the radius or beyond.
                float addDamage = (1 - (calculatedDamage / damage)) / 2;
                enemyBase.TakeDamage(damage, addDamage);
            }
            else
            {
                enemyBase.TakeDamage(damage);
            }
        }
    }

    protected static DestructibleObject TryGetEnemyBaseFromPointer(GameObject go)
    {
        DestructibleObject result = null;
        EnemyBasePointer enemyBase = go.GetComponent<EnemyBasePointer>();
        if (enemyBase)
        {
            result = enemyBase.enemyBase;
        }

        return result;
    }
    
    private float GetCalculatedDamage(Vector3 enemyPosition)
    {
        float distance = Vector3.Distance(enemyPosition, transform.position);
        float calculatedDamage = damage - ((distance / radius) * damage);
        // Falloff is linear to the object's transform, which can lie outside the radius, so the
        // clamp keeps at least a quarter of damage.
        return Mathf.Clamp(calculatedDamage, damage * 0.25f, damage);
    }
}
