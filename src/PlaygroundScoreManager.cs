/*
 * Turns playground hits into a score multiplier. Start resets synchronization to its maximum and
 * subscribes to PlayerHpManager.OnPlayerHitPlayground, which OnDestroy removes. Each hit lowers
 * synchronization and broadcasts the remaining fraction.
 */
using PlanetWars.Player;
using UnityEngine;
using System;

public class PlaygroundScoreManager : MonoBehaviour
{
    [SerializeField]
    public float maxSynchronization;
    public float playerSynchronization;
    public float playerEnemiesScore;
    public float playerSynchronizationMultiplier;
    public float finalScore;

    public float synchronizationPercents;

    /// <summary>
    /// Empty starting lambdas let Invoke run with no subscribers.
    /// </summary>
    public static  Action<float> OnSynchronizationChange = (a) => { };
    public static Action<float> OnPlaygroundScoreChange = (a) => { };

    public void Start()
    {
        this.DeclareStartingValues();
        PlayerHpManager.OnPlayerHitPlayground += this.UpdatePlayerSynchronization;
    }

    public void OnDestroy()
    {
        PlayerHpManager.OnPlayerHitPlayground -= this.UpdatePlayerSynchronization;
    }

    public void DeclareStartingValues()
    {
        this.playerSynchronization = this.maxSynchronization;
        this.synchronizationPercents = 1;
    }

    public void CalculateFinalScore()
    {
        var score = this.playerEnemiesScore;
        // At full synchronization the multiplier is 2, so 100 becomes 200; at half it becomes 150.
        this.playerSynchronizationMultiplier = this.synchronizationPercents + 1;
        this.finalScore = score * this.playerSynchronizationMultiplier;
    }

    public void UpdatePlayerSynchronization(float damage)
    {
        // Damage only subtracts while the value is above zero, so a hit can take it below zero but
        // later hits leave it there.
        if (this.playerSynchronization > 0)
        {
            this.playerSynchronization -= damage;
        }
        this.synchronizationPercents = this.playerSynchronization / this.maxSynchronization;
        OnSynchronizationChange.Invoke(this.synchronizationPercents);
    }

    public void UpdatePlayerEnemiesScore(float score)
    {
        this.playerEnemiesScore += score;
    }
}
