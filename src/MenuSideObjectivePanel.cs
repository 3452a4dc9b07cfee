/*
 * Lists the current mission's side objectives and ticks each one whose star is recorded in the
 * saved mission data. Awake subscribes to RefsCenter's mission-changed event and fills the panel
 * once straight away; OnDestroy unsubscribes. All ticks are cleared before filling, so a mission
 * with no saved record shows nothing ticked.
 */
using ElsaFen.Localization;
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

public class MenuSideObjectivePanel : MonoBehaviour 
{
    [SerializeField] LocalizationText[] objectivesTexts;
    [SerializeField] GameObject[] objectivesTicks;

    private void Awake()
    {
        RefsCenter.OnCurrentMissionChanged += HandleOnCurrentMissionChanged;
        HandleOnCurrentMissionChanged(RefsCenter.CurrentMissionIndex);
    }

    private void OnDestroy()
    {
        RefsCenter.OnCurrentMissionChanged -= HandleOnCurrentMissionChanged;
    }

    private void HandleOnCurrentMissionChanged(int missionIndex)
    {
        MissionData currentMisison = RefsCenter.CurrentMission;
        if (currentMisison == null)
            return;

        foreach (var item in objectivesTicks)
        {
            item.SetActive(false);
        }

        FillSideObjectives(currentMisison.objectivesGroup);
    }

    private void FillSideObjectives(ObjectivesGroup objectiveGroup)
    {
        if (objectiveGroup == null || objectiveGroup.sideObjectives.Count == 0)
            return;

        // Objective i uses text slot i, tick i and saved star i, so both arrays need at least as
        // many entries as there are side objectives. A tick is set only when the current mission
        // key has a saved record.
        for (int i = 0; i < objectiveGroup.sideObjectives.Count; ++i)
        {
            string text = LocalizationSystem.GetText(objectiveGroup.sideObjectives[i].objectiveName);
            objectivesTexts[i].FillText(text);
            if (objectivesTicks[i] != null && PlayerData.Data.missionsData.ContainsKey(PlayerData.GetCurrentMisisonKey()))
            {
                objectivesTicks[i].SetActive(PlayerData.Data.missionsData[PlayerData.GetCurrentMisisonKey()].stars[i]);
            }
        }
    }
}
