using System;
using System.Collections;
using System.Collections.Generic;
using ElsaFen.Serialization;
using PlanetWars.Data;
using UnityEngine;

/// <summary>
/// Runs the enemy waves of an arena level. currentArenaWave counts the finished waves;
/// OnArenaWaveFinished gets the wave number and the arena being played.
/// </summary>
public class ArenaEnemySpawnManager : MonoBehaviour
{
    public static int currentArenaWave;
    public static Arena currentArenaData;

    public static Action<int, Arena> OnArenaWaveFinished = delegate { };

    /// <summary>
    /// The last wave; MissionCompleteInfo ends the arena after it.
    /// </summary>
    private const int lastWave = 15;

    [SerializeField]
    private Transform[] spawnPoints;
    [SerializeField]
    private Transform[] pickupPoints;

    private List<GameObject> waveEnemies = new List<GameObject>();

    private void Awake()
    {
        currentArenaWave = 0;
        currentArenaData = DataCenter.arenasDatabase.Get.arenas[PlayerData.Data.lastArenaId];
        Objective.OnArenaStarted += HandleOnArenaStarted;
        ObjectiveManager.OnMissionEnd += HandleOnMissionEnd;
    }

    private void OnDestroy()
    {
        Objective.OnArenaStarted -= HandleOnArenaStarted;
        ObjectiveManager.OnMissionEnd -= HandleOnMissionEnd;
    }

    private void HandleOnArenaStarted(Objective objective)
    {
        StartCoroutine(RunWaves());
    }

    /// <summary>
    /// A wave counts once every enemy it spawned is destroyed; a pickup then appears and the next
    /// wave comes after the gap between waves.
    /// </summary>
    private IEnumerator RunWaves()
    {
        while (currentArenaWave < lastWave)
        {
            SpawnWave(currentArenaData.arenaWaves[currentArenaWave]);
            while (waveEnemies.Exists(x => x != null))
            {
                yield return null;
            }
            currentArenaWave++;
            SpawnPickup();
            OnArenaWaveFinished(currentArenaWave, currentArenaData);
            yield return new WaitForSeconds(DataCenter.arenasDatabase.Get.secondsBetweenArenaWaves);
        }
    }

    /// <summary>
    /// One enemy for each tier of the wave: a turret or a plane by the arena's probabilities (in
    /// percent), else a ground enemy, from that tier's lists, at a random spawn point.
    /// </summary>
    private void SpawnWave(ArenaWavePreset wave)
    {
        waveEnemies.Clear();
        foreach (int tier in wave.tiers)
        {
            ArenaTierPreset enemies = DataCenter.arenasDatabase.Get.arenaTiers[tier];
            int roll = UnityEngine.Random.Range(0, 100);
            List<GameObject> kind = roll < currentArenaData.turretProbability ? enemies.turretEnemies
                : roll < currentArenaData.turretProbability + currentArenaData.planeProbability ? enemies.planeEnemies
                : enemies.groundEnemies;
            Transform point = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
            waveEnemies.Add(Instantiate(kind[UnityEngine.Random.Range(0, kind.Count)], point.position, point.rotation));
        }
    }

    private void SpawnPickup()
    {
        ArenasDatabase database = DataCenter.arenasDatabase.Get;
        GameObject[] bonuses = { database.healthBonusPrefab, database.shieldBonusPrefab, database.speedBonusPrefab };
        Transform point = pickupPoints[UnityEngine.Random.Range(0, pickupPoints.Length)];
        Instantiate(bonuses[UnityEngine.Random.Range(0, bonuses.Length)], point.position, point.rotation);
    }

    /// <summary>
    /// Keeps the arena's best score and wave and reports the score to its leaderboard.
    /// </summary>
    private void HandleOnMissionEnd(bool success)
    {
        StopAllCoroutines();
        List<ArenaData> arenas = PlayerData.Data.arenas;
        if (PlayerData.Data.arenaInitialized == 0)
        {
            foreach (Arena arena in DataCenter.arenasDatabase.Get.arenas)
            {
                arenas.Add(new ArenaData(0, 0));
            }
            PlayerData.Data.arenaInitialized = 1;
        }
        int score = SelfCreatedSingleton<GameManager>.Instance.LevelScore;
        ArenaData best = arenas[PlayerData.Data.lastArenaId];
        best.highScore = Mathf.Max(best.highScore, score);
        best.highWave = Mathf.Max(best.highWave, currentArenaWave);
        GameServicesWrapper.ReportScoreToLeaderboard(score, GameServicesWrapper.GetArenaStringFromId(PlayerData.Data.lastArenaId));
    }
}
