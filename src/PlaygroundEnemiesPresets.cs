/*
 * Asset holding the list of enemy presets that EnemiesPresetHandling indexes by presetNumber; the
 * property returns the list itself, so edits made through it change the asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Playground_Enemies_Presets", menuName = "More/Playground/EnemiesPresets", order = 1)]
[System.Serializable]
public class PlaygroundEnemiesPresets : ScriptableObject
{
    [SerializeField]
    private List<EnemiesPresetsCore> enemiesPresets;

    public PlaygroundEnemiesPresets(List<EnemiesPresetsCore> enemiesPresets)
    {
        this.enemiesPresets = enemiesPresets;
    }

    public List<EnemiesPresetsCore> EnemiesPresets
    {
        get { return enemiesPresets; }
    }
}
