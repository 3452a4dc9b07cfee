/*
 * Evaluates six trophies and shows each one as lit or unlit. On Start it checks every trophy in
 * trophiesList, paints the meshes and then listens to OnTrophyUpdate, which other code such as
 * ShopItem.Buy raises to recheck a single trophy. Each check computes a condition from player or
 * trophy data and passes it to TryActivateTrophy, which marks the trophy achieved in the saved
 * data and repaints. Clicking the object opens the trophies panel from the main panel once the
 * menu tutorial is completed.
 */
using System;
using System.Collections.Generic;
using ElsaFen.Serialization;
using ElsaFen.UI;
using UnityEngine;

public class TrophiesController : MonoBehaviour
{
    /// <summary>
    /// Static, so code that raises it needs no reference; the empty default delegate lets it be
    /// invoked with no listeners.
    /// </summary>
    public static Action<TrophiesNames> OnTrophyUpdate = delegate { };

    public Material activatedTrophie;
    public Material inactiveTrophie;

    public List<MeshRenderer> TrophiesMeshRenderer = new List<MeshRenderer>();

    public List<GameObject> trophiesLights = new List<GameObject>();

    /// <summary>
    /// This order sets the index into TrophiesMeshRenderer and trophiesLights used by
    /// SetProperTrophiesAppearance.
    /// </summary>
    private static TrophiesNames[] trophiesList = new TrophiesNames[]
    {
    TrophiesNames.Bogacz,
    TrophiesNames.NaKoniecSwiata,
    TrophiesNames.Wyposazony,
    TrophiesNames.CodziennaRutyna,
    TrophiesNames.Kolekcjoner,
    TrophiesNames.PanIWladca
    };

    void Start()
    {
        foreach (TrophiesNames trophies in trophiesList)
        {
            CheckTrophiesRequirements(trophies);
        }
        SetProperTrophiesAppearance();
        // Subscribed after the first pass and removed in OnDestroy, so the static event stops
        // calling this object once it is destroyed.
        OnTrophyUpdate += CheckTrophiesRequirements;
    }

    void OnDestroy()
    {
        OnTrophyUpdate -= CheckTrophiesRequirements;
    }

    void OnMouseDown()
    {
        if (PanelSwitcher.currentPanel != null && PanelSwitcher.currentPanel.panelType == PanelType.MainPanel
            && PlayerData.Data.menuTutorialCompleted == 1)
            PanelSwitcher.ShowPanel(PanelType.TrophiesPanel);
    }


    /// <summary>
    /// Linear search over the database; returns 0 when no entry has the given name.
    /// </summary>
    public int FindTrophy(TrophiesNames _trophiesNames)
    {
        for (int i = 0; i < DataCenter.trophiesDatabase.Get.TrophiesList.Count; i++)
        {
            if (DataCenter.trophiesDatabase.Get.TrophiesList[i].trophyName == _trophiesNames)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Names not handled in the switch do nothing. Bogacz compares the stored current and needed
    /// amounts, while Wyposazony and PanIWladca use amountNeeded as a weapon level and as a destroy
    /// count.
    /// </summary>
    public void CheckTrophiesRequirements(TrophiesNames _trophiesNames)
    {
        switch (_trophiesNames)
        {
            case TrophiesNames.Bogacz:
                TryActivateTrophy(_trophiesNames, GoldCheck(SerializationSystem.Data.trophiesData[TrophiesNames.Bogacz].amountCurrent,
                        SerializationSystem.Data.trophiesData[TrophiesNames.Bogacz].amountNeeded));
                break;
            case TrophiesNames.Kolekcjoner:
                TryActivateTrophy(_trophiesNames, PlayerData.PlayerHasAllShips());
                break;
            case TrophiesNames.Wyposazony:
                TryActivateTrophy(_trophiesNames, PlayerData.PlayerHasAllWeaponsOnLvL(SerializationSystem.Data.trophiesData[TrophiesNames.Wyposazony].amountNeeded));
                break;
            case TrophiesNames.CodziennaRutyna:
                TryActivateTrophy(_trophiesNames, DailyLoginCheck(TrophiesNames.CodziennaRutyna));
                break;
            case TrophiesNames.PanIWladca:
                TryActivateTrophy(_trophiesNames, CheckEnemiesAndBuildingDestroyed(SerializationSystem.Data.trophiesData[TrophiesNames.PanIWladca].amountNeeded));
                break;
            case TrophiesNames.NaKoniecSwiata:
                TryActivateTrophy(_trophiesNames, MissionCompleteCheck());
                break;
        }
    }

    /// <summary>
    /// An achieved trophy is never reset here; otherwise its flag takes the new condition and every
    /// trophy is repainted.
    /// </summary>
    void TryActivateTrophy(TrophiesNames _trophiesNames, bool _meetRequirements)
    {
        if (!SerializationSystem.Data.trophiesData[_trophiesNames].isAchieved)
        {
            if (_meetRequirements)
                SerializationSystem.Data.trophiesData[_trophiesNames].isAchieved = true;
            else
                SerializationSystem.Data.trophiesData[_trophiesNames].isAchieved = false;

            SetProperTrophiesAppearance();

        }
    }

    /// <summary>
    /// Loops up to trophiesData.Count, so trophiesList, TrophiesMeshRenderer and trophiesLights
    /// each need at least that many entries, in matching order.
    /// </summary>
    public void SetProperTrophiesAppearance()
    {
        for (int i = 0; i < SerializationSystem.Data.trophiesData.Count; i++)
        {
            if (SerializationSystem.Data.trophiesData[trophiesList[i]].isAchieved)
            {
                TrophiesMeshRenderer[i].material = activatedTrophie;
                trophiesLights[i].SetActive(true);
            }
            else
            {
                TrophiesMeshRenderer[i].material = inactiveTrophie;
                trophiesLights[i].SetActive(false);
            }
        }
    }

    bool GoldCheck(int currentAmount, int neededAmount)
    {
        if (currentAmount >= neededAmount)
            return true;

        return false;
    }

    /// <summary>
    /// Counts consecutive login days. Example: last login on the 3rd, now the 4th: the 4th is not
    /// after the 4th and the day differs, so the count grows by 1. Now the 6th: it is after the
    /// 4th, so the count restarts at 1. A second login on the same day leaves it unchanged. The
    /// stored login time is updated only while the goal is not yet met.
    /// </summary>
    bool DailyLoginCheck(TrophiesNames _trophiesNames)
    {
        if (DateTime.UtcNow.Date > SerializationSystem.Data.playerData.lastLoginTime.Date.AddDays(1))
        {
            SerializationSystem.Data.trophiesData[_trophiesNames].amountCurrent = 1;
        }
        else if (SerializationSystem.Data.playerData.lastLoginTime.Day != DateTime.UtcNow.Day)
        {
            SerializationSystem.Data.trophiesData[_trophiesNames].amountCurrent += 1;
        }

        if (SerializationSystem.Data.trophiesData[_trophiesNames].amountCurrent >= SerializationSystem.Data.trophiesData[_trophiesNames].amountNeeded)
        {
            return true;
        }
        else
        {
            SerializationSystem.Data.playerData.lastLoginTime = DateTime.UtcNow;
        }

        return false;
    }
    /// <summary>
    /// Requires every mission on the first four planets in the universe data to have all three
    /// stars.
    /// </summary>
    bool MissionCompleteCheck()
    {
        for (int j = 0; j < 4; j++)
        {
            if (MissionCompleteCheckByPlanetOrder(j) == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Missions are keyed as planetIndex, an underscore and the mission position, so planet index
    /// 2, mission 0 gives "2_0". A mission with no saved entry, or with any star missing, fails the
    /// planet.
    /// </summary>
    public static bool MissionCompleteCheckByPlanetOrder(int planetOrder) {
        string key;
        for (int i = 0; i < DataCenter.universe.Get.planets[planetOrder].missionsDatabases.Count; i++)
        {
            key = DataCenter.universe.Get.planets[planetOrder].planetIndex + "_" + i;
            if (PlayerData.Data.missionsData.ContainsKey(key))
            {
                for (int k = 0; k < 3; k++)
                {
                    if (PlayerData.Data.missionsData[key].stars[k] == false)
                        return false;
                }
            }
            else
                return false;
        }
        return true;
    }

    /// <summary>
    /// Both counters must reach the same threshold; with 100 needed, 150 enemies and 90 buildings,
    /// this still returns false.
    /// </summary>
    bool CheckEnemiesAndBuildingDestroyed(int amount)
    {
        if (PlayerData.Data.buildingDestroyed < amount)
            return false;
        if (PlayerData.Data.enemiesDestroyed < amount)
            return false;

        return true;
    }

}
