using System;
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
}
