/*
 * Counts seconds of play in a static level timer and in the saved total play time until the
 * mission ends. At mission end it unlocks time and health achievements and logs the level time.
 * The timer restarts on Awake, on each player spawn and when an arena starts.
 */
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTime : MonoBehaviour
{
    bool missionEnd;
    static float levelTime;
    /// <summary>
    /// Whole seconds, floored, so 59.9 reads 59.
    /// </summary>
    public static int GetLevelTime
    {
        get
        {
            return Mathf.FloorToInt(levelTime);
        }
    }


    #region handlers
    /// <summary>
    /// Made when the mission begins, after the ship has spawned, so the count starts here.
    /// </summary>
    void Awake()
    {
        HandleOnPlayerSpawned();
    }

    void OnEnable()
    {
        ObjectiveManager.OnMissionEnd += HandleOnMissionEnd;
        Objective.OnArenaStarted += ResetArenaTime;
        PlayerHpManager.OnPlayerSpawned += HandleOnPlayerSpawned;
    }

    void OnDisable()
    {
        ObjectiveManager.OnMissionEnd -= HandleOnMissionEnd;
        Objective.OnArenaStarted -= ResetArenaTime;
        PlayerHpManager.OnPlayerSpawned -= HandleOnPlayerSpawned;
    }
    #endregion
    void Update()
    {
        if (missionEnd)
            return;
        // Uses scaled deltaTime, so paused time at a timeScale of 0 adds nothing.
        levelTime += Time.deltaTime;
		PlayerData.Data.playTime += Time.deltaTime;
    }
    

    void HandleOnMissionEnd(bool success)
    {
        // Without a ship, the timer keeps running and nothing is logged.
        if (!RefsCenter.PlayerShip)
            return;
        missionEnd = true;
        // On success, a time under 60 seconds unlocks 23, full health unlocks 17, and health at or
        // below a tenth of maximum unlocks 16, for example 20 or less out of 200.
        if (levelTime < 60 && success)
        {
            GameServicesWrapper.UnlockAchievement(23);
        }
        if (RefsCenter.PlayerShip.GetPlayerBehaviour<PlanetWars.Player.PlayerHpManager>().currentHP == RefsCenter.PlayerShip.Statistics.health && success)
        {
            GameServicesWrapper.UnlockAchievement(17);
        }
        
        if (RefsCenter.PlayerShip.GetPlayerBehaviour<PlanetWars.Player.PlayerHpManager>().currentHP <= RefsCenter.PlayerShip.Statistics.health / 10f && success)
        {
            GameServicesWrapper.UnlockAchievement(16);
        }

        AnalyticsWrapper.LogEvent("levelTime", new System.Collections.Generic.Dictionary<string, object>()
	    {
	        {"level", SceneManager.GetActiveScene().name},
	        {"time", (int)levelTime}
	        
	    });
    }

    void HandleOnPlayerSpawned(){
        missionEnd = false;
        levelTime = 0f;
    }
    
    void ResetArenaTime(Objective obj){
        HandleOnPlayerSpawned();
    }
    
}
