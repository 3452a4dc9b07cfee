/*
 * Asset for one enemy preset: its name, a propability value and its list of enemy positions.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Enemies preset core", menuName = "More/Playground/enemy core")]
[System.Serializable]
public class EnemiesPresetsCore :  ScriptableObject
{
    public string presetName;
    public int propability;
    public List<Vector3> enemiesPositions;
}
