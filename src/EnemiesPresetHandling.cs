/*
 * Edits one preset's enemy positions through child GameObjects. NextPreset and PreviusPreset move
 * presetNumber with wrap-around. LoadSpawnerPositions rebuilds a single "parent" child that holds
 * one empty object per stored position. ModifyPresetData and CreateNewEnemiesPositionList read
 * those objects' world positions back, taking child 0 as that container, so they expect
 * LoadSpawnerPositions' layout.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class EnemiesPresetHandling : MonoBehaviour
{
    public int presetNumber;
    public PlaygroundEnemiesPresets enemiesPreset;
    public List<Vector3> positions = new List<Vector3>();
    public void setScriptableObject(PlaygroundEnemiesPresets pres)
    {
        this.enemiesPreset = pres;
    }
    public void NextPreset()
    {
        // With 3 presets, index 2 wraps to 0; an empty list also lands on 0.
        if (this.presetNumber >= this.enemiesPreset.EnemiesPresets.Count - 1)
        {
            this.presetNumber = 0;
        }
        else
        {
            this.presetNumber++;
        }
    }

    public void PreviusPreset()
    {
        // Index 0 wraps to the last preset, which is 2 when there are 3 presets.
        if (this.presetNumber <= 0)
        {
            this.presetNumber = this.enemiesPreset.EnemiesPresets.Count - 1;
        }
        else
        {
            this.presetNumber--;
        }
    }
    public void LoadSpawnerPositions()
    {
        int index = 0;

        // Children go from the last index down, so each DestroyImmediate leaves the indices still
        // to visit unchanged.
        for (int i = this.gameObject.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(this.gameObject.transform.GetChild(i).gameObject);
        }

        GameObject parent = new GameObject("parent");
        parent.transform.localPosition = Vector3.zero;
        parent.transform.parent = this.gameObject.transform;

        foreach (var item in this.enemiesPreset.EnemiesPresets[this.presetNumber].enemiesPositions)
        {
            GameObject newObj = new GameObject(index.ToString());
            // The position is set while the object is still a root, and parenting keeps world
            // position, so the stored value becomes its world position.
            newObj.transform.localPosition = item;
            newObj.transform.parent = parent.transform;
            index++;
        }
    }
    public void ModifyPresetData()
    {
        Transform parent = this.gameObject.transform.GetChild(0);
        List<Vector3> positonsList = this.enemiesPreset.EnemiesPresets[this.presetNumber].enemiesPositions;
        // The preset's own list is cleared and refilled, so the asset itself changes.
        positonsList.Clear();

        foreach (Transform tr in parent.gameObject.transform)
        {
            positonsList.Add(tr.position);
        }
    }

    public List<Vector3> CreateNewEnemiesPositionList()
    {
        Transform parent = this.gameObject.transform.GetChild(0);
        // The same field list is reused and returned, so a caller holding it sees later rebuilds.
        this.positions.Clear();

        foreach (Transform tr in parent.gameObject.transform)
        {
            this.positions.Add(tr.position);
        }
        return this.positions;
    }
}
