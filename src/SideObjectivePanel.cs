/*
 * Fills the side-objective list with localized names and tick marks when the panel is enabled.
 * Arena scenes always show three fixed objectives: reaching waves 5, 10 and 15, each ticked once
 * the current wave gets there. Other scenes list the current objective group's side objectives
 * with their progress. Each is ticked if it is completed now or if the matching star is already
 * saved for this mission in player data.
 */
using ElsaFen.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SideObjectivePanel : MonoBehaviour
{
    [SerializeField]
    LocalizationText[] objectivesTexts;
    [SerializeField]
    GameObject[] objectivesTicks;

    private void OnEnable()
    {
        FillSideObjectives();
    }

    private void FillSideObjectives()
    {
        if(SceneManager.GetActiveScene().name.StartsWith("Arena"))
        {
            for (int i = 0; i < 3; i++)
            {
                // The localized text is a format string; its placeholder receives 5, 10 and 15.
                string sideObjName = string.Format(LocalizationSystem.GetText("ARENA_OBJECTIVE"), (i + 1) * 5);
                objectivesTexts[i].FillText(sideObjName);
                // Tick entries may be left empty, and empty ones are skipped; text entries must
                // all be present.
                if(objectivesTicks[i])
                    objectivesTicks[i].SetActive(ArenaEnemySpawnManager.currentArenaWave >= (i + 1) * 5);
            }
        }
        else
        {
            List<PlanetWars.ObjectiveSystem.SideObjectives.SideObjective> sideObjectives = Singleton<ObjectiveManager>.Instance.currentObjectivesGroup.sideObjectives;

            // objectivesTexts and objectivesTicks need at least as many entries as there are side
            // objectives.
            for (int i = 0; i < sideObjectives.Count; i++)
            {
                // Produces text such as "Name [2/5]" for 2 of 5 done.
                string sideObjName = LocalizationSystem.GetText(sideObjectives[i].objectiveName) 
                    + " [" + sideObjectives[i].count + "/" + Singleton<ObjectiveManager>.Instance.currentObjectivesGroup.sideObjectives[i].maxCount + "]";

                objectivesTexts[i].FillText(sideObjName);

                if (objectivesTicks[i])
                {
                    // The saved-star lookup only runs when a current mission exists and player
                    // data already has a record for it. This avoids a missing-key lookup on a
                    // first attempt.
                    objectivesTicks[i].SetActive(sideObjectives[i].isCompleted || (RefsCenter.CurrentMission != null && 
                        PlayerData.Data.missionsData.ContainsKey(PlayerData.GetCurrentMisisonKey()) && 
                        (PlayerData.Data.missionsData[PlayerData.GetCurrentMisisonKey()].stars[i]) == true));
                }
            }
        }
    }
}
