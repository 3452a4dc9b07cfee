/*
 * Finds the enemy object this snap point stands for when the scene starts: the assigned one, else
 * one on this object, else one on a parent.
 */
using UnityEngine;
using PlanetWars.Enemies;

public class EnemySnapPoint : MonoBehaviour 
{
    public DestructibleObject enemyBase;

    void Start()
    {
        if (enemyBase == null)
        {
            enemyBase = GetComponent<DestructibleObject>();
        }

        if (enemyBase == null)
        {
            enemyBase = GetComponentInParent<DestructibleObject>();
        }
    }
}
