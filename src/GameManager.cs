/*
 * Keeps the level's score and coin totals and a cached main camera. Score is fed by destroyed
 * objects, completed objectives and completed side objectives, and each change broadcasts the new
 * total through a static action. Mission start resets both totals; player spawn resets only the
 * score.
 */
using UnityEngine;

using PlanetWars.Enemies;
using PlanetWars.ObjectiveSystem.SideObjectives;

public class GameManager : SelfCreatedSingleton<GameManager>
{
    #region cameraGetter
    Camera mainCamera;
    /// <summary>
    /// Camera.main is looked up only when the cache is empty or its camera was destroyed;
    /// HandleOnPlayerSpawned refreshes it.
    /// </summary>
    public Camera GetMainCamera
    {
        get
        {
            if (mainCamera == null)
                mainCamera = Camera.main;
            return mainCamera;
        }
    }
    #endregion

    #region Logic
    void OnEnable(){
        DestroyMe.OnDestroyObject += HandleOnDestroyObject;
        ObjectiveManager.OnMissionBegan += HandleOnMissionBegan;
        ObjectiveManager.OnObjectiveCompleted += HandleOnObjectiveCompleted;
        SideObjective.OnSideObjectiveCompleted += HandleOnSideObjectiveCompleted;
        LevelManager.OnPlayerSpawned += HandleOnPlayerSpawned;
    }
    
    void OnDisable(){
        DestroyMe.OnDestroyObject -= HandleOnDestroyObject;
        ObjectiveManager.OnMissionBegan -= HandleOnMissionBegan;
        ObjectiveManager.OnObjectiveCompleted -= HandleOnObjectiveCompleted;
        SideObjective.OnSideObjectiveCompleted -= HandleOnSideObjectiveCompleted;
        LevelManager.OnPlayerSpawned -= HandleOnPlayerSpawned;
    }



    public int LevelScore{ get; private set; }
    public int LevelCoins{ get; private set; }

    public static System.Action<int> OnScoreUpdate = (int a) => { };
    /// <summary>
    /// Also adds the same amount to achievement 20's progress. Listeners get the running total, so
    /// a score of 100 plus 50 sends 150.
    /// </summary>
    public void AddLevelScore(int value){
        LevelScore += value;
        GameServicesWrapper.IncrementAchievement(20, value);
        OnScoreUpdate(LevelScore);
    }

    public static System.Action<int> OnCoinsUpdate = (int a) => { };
    public void AddLevelCoins(int value){
        LevelCoins += value;
        OnCoinsUpdate(LevelCoins);
    }

    #endregion

    #region Handlers
    void HandleOnDestroyObject (GameObject obj, DestructibleObject destructibleObject)
    {
        // Destroyed objects without a DestructibleObject add no score.
        if (destructibleObject)
        {
            AddLevelScore(destructibleObject.scoreValue);
        }
    }

    void HandleOnMissionBegan()
    {
        LevelScore = 0;
        LevelCoins = 0;
    }

    void HandleOnObjectiveCompleted(Objective objective)
    {
        AddLevelScore(objective.scoreValue);
        // Forces a full garbage collection after every completed objective.
        System.GC.Collect();
    }

    void HandleOnSideObjectiveCompleted(SideObjective sideObjective, string s)
    {
        AddLevelScore(sideObjective.scoreValue);

        System.GC.Collect();

    }

    /// <summary>
    /// Called from the spawn event and also directly by LevelManager when no ship is spawned; coins
    /// carry over.
    /// </summary>
    public void HandleOnPlayerSpawned(){
        LevelScore = 0;
        mainCamera = Camera.main;
    }
    #endregion

    /// <summary>
    /// When this is null, LevelManager loads a ship by the saved ship id.
    /// </summary>
    public static GameObject selectedShipPrefab = null;
}
