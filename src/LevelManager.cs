/*
 * Sets up a level once its scene finishes loading: it spawns the player ship and UI prefabs from
 * Resources, reports the scene ready, and leaves the game paused. Awake subscribes Init to the
 * loading screen and requests an immediate load if no loading screen exists. Pausing sets the time
 * scale to zero and drives the player's input controller with unscaled time until unpause. A
 * respawn unpauses and rebuilds the ship at the old ship's position, restoring saved rotations and
 * granting brief immortality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlanetWars.LoadingScreen;
using PlanetWars.ObjectPoolSystem;
using PlanetWars.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : Singleton<LevelManager> 
{
	#region Flight variables
	[Tooltip("Global Min flying altitude")]
	public float MinFlyHeight = 10.0f;
	[Tooltip("Global Max flying altitude")]
	public float MaxFlyHeight = 50.0f;
    #endregion

	#region spawn objects variables
	public bool spawnPlane = true;
	public bool spawnGUI_View = true;
	public bool spawnMiniMap = true;
	public bool spawnGame_UI_Canvas = true;

	bool m_spawnIsDone = false;
	public bool spawnIsDone {
		get {
			return m_spawnIsDone;
		}
	}
    #endregion

    #region game logic
    bool gameBegan = false;
    /// <summary>
    /// Mirrors the state passed by Game_UI's began event; the empty setter discards assignments.
    /// </summary>
    public bool hasGameBegan
    {
        get
        {
            return gameBegan;
        }
        private set { }
    }

    public static System.Action OnPlayerSpawned = () => { };

    public bool isSceneLoaded { get; private set; }
    #endregion

    #region Spawn control
    //Manager loading scene
    protected override void Awake()
    {
        base.Awake();
        // Subscribes before requesting a load, so Init is registered when the loading screen
        // reports the scene loaded.
        LoadingScreen.OnSceneLoaded += Init;
        ManageLoadingScreen();
		ObjectPooler.Clear ();
    }

    void Init()
    {
        Spawn();
        LoadingScreen.OnSceneIsReady();
        // Unsubscribing keeps later load events from spawning a second set of objects.
        LoadingScreen.OnSceneLoaded -= Init;
        isSceneLoaded = true;
    }

    void ManageLoadingScreen()
    {
        LoadingScreen loadingScreen = GameObject.FindObjectOfType<LoadingScreen>();
        if(loadingScreen == null)
        {
            LoadingScreen.LoadSceneNow(true, SceneType.SCENE_TYPE_LEVEL);
        }
    }

    /// <summary>
    /// When this level spawns no Game_UI canvas, raises the began event itself at frame end so its
    /// listeners still start.
    /// </summary>
    IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		if(!spawnGame_UI_Canvas){
			Game_UI.OnGame_UI_Began(true);
		}
	}

	void OnEnable(){
		Game_UI.OnGame_UI_Began += HandleOnGameBegan;
		Game_UI.OnPlayerRespawn += HandleOnPlayerRespawn;
        PauseGame += HandlePauseGame;
	}

	void OnDisable(){
		Game_UI.OnGame_UI_Began -= HandleOnGameBegan;
		Game_UI.OnPlayerRespawn -= HandleOnPlayerRespawn;
        PauseGame -= HandlePauseGame;
	}

	/// <summary>
	/// Without a ship, spawn listeners are still notified and GameManager's reset is called
	/// directly. The final Pause leaves time stopped until something unpauses, such as a respawn.
	/// </summary>
	void Spawn(){
        GameManager gameManager = SelfCreatedSingleton<GameManager>.Instance;

        if (spawnGUI_View) {
            SpawnGUIView();
        }

        if (spawnPlane)
        {
            StartCoroutine(SpawnShip());
        }
        else
        {
            OnPlayerSpawned();
            SelfCreatedSingleton<GameManager>.Instance.HandleOnPlayerSpawned();
        }

        if (spawnMiniMap)
        {
            SpawnMiniMap();
        }

        if (spawnGame_UI_Canvas) {
            SpawnGame_UI_Canvas();
        }
        Pause();

	}
	void HandleOnGameBegan(bool state){
		gameBegan = state; 
	}

	/// <summary>
	/// Unpausing first matters: it stops all coroutines, so starting SpawnShip before it would
	/// cancel the spawn.
	/// </summary>
	void HandleOnPlayerRespawn(){
		UnPause();
		StartCoroutine(SpawnShip());
	}
    #endregion

    #region Player ship spawn
	public static System.Action PauseGame = () => { };
	public static bool isRespawn = false;
	public static Quaternion lastCamRot = Quaternion.identity;
	public static Quaternion lastModelRot = Quaternion.identity;
    /// <summary>
    /// An existing ship is destroyed immediately and the new one takes its position and rotation;
    /// with no ship, the origin and identity rotation are used. The prefab is
    /// GameManager.selectedShipPrefab, or else PlayerShips/ReadyToGame/PlayerShip plus the saved
    /// CurrentShipId, defaulting to PlayerShip0.
    /// </summary>
    IEnumerator SpawnShip()
    {
        Vector3 SpawnPoint = Vector3.zero;
        Quaternion SpawnRotation = Quaternion.identity;

        // if player already exists in scene - destroy it.
        if (RefsCenter.PlayerShip != null)
        {
            SpawnPoint = RefsCenter.PlayerShip.transform.position;
            SpawnRotation = RefsCenter.PlayerShip.transform.rotation;
            DestroyImmediate(RefsCenter.PlayerShip.gameObject);
        }

		// End-of-frame waits are not scaled by timeScale, so the spawn proceeds while paused.
		yield return new WaitForEndOfFrame ();

        GameObject pref = GameManager.selectedShipPrefab;

        if (!pref)
            pref = Resources.Load("PlayerShips/ReadyToGame/PlayerShip" + PlayerPrefs.GetInt("CurrentShipId", 0)) as GameObject;

        if (pref)
        {
            Instantiate(pref, SpawnPoint, SpawnRotation);
        }

        OnPlayerSpawned();

		// On respawn, restores the rotations saved in the static fields and makes the ship
		// immortal with a shield until MakeMortal, started with 2.1 seconds; clearing the flag
		// makes the next spawn normal.
		if(isRespawn){
			RefsCenter.PlayerShip.cameraRoot.rotation = lastCamRot;
			RefsCenter.PlayerShip.shipModelRoot.rotation = lastModelRot;
			PlayerHpManager unit = RefsCenter.PlayerShip.gameObject.GetComponent<PlayerHpManager>();
			unit.isImmortal = true;
			unit.respawnShield.SetActive(true);
			unit.StartCoroutine(unit.MakeMortal(2.1f));
			isRespawn = false;
		
			AnalyticsWrapper.LogEvent("respawn", new Dictionary<string,object>() { {"respawn", "respawn"} });
		}
    }
    #endregion


    #region UI
    // GUIView
    public GUIView GUIView {get; set;}
	[HideInInspector]
	public GameObject GUIViewObj;
	private void SpawnGUIView()
    {
        GUIViewObj = Instantiate(Resources.Load("GUIViewCanvas")) as GameObject;
        GUIView = GUIViewObj.GetComponent<GUIView>();
    }

    // GUI_Canvas
    [HideInInspector]
    public GameObject GUI_Canvas;
    void SpawnGUI_Canvas()
    {
        GUI_Canvas = Instantiate(Resources.Load("GUI_Canvas")) as GameObject;
    }

    // MiniMap
    [HideInInspector]
    public GameObject MiniMap;
    void SpawnMiniMap()
    {
        // Tagged minimaps already in the scene are destroyed before the new one is created.
        GameObject[] minimaps = GameObject.FindGameObjectsWithTag("MiniMap");
        if (minimaps.Length > 0)
        {
            for (int i = 0; i < minimaps.Length; i++)
            {
                Destroy(minimaps[i]);
            }
        }
        
        MiniMap = Instantiate(Resources.Load("MiniMap")) as GameObject;
    }


    // Game_UI_Canvas
    bool SpawnGame_UI_Canvas()
    {
        // Removes existing Game_UI objects so only the newly instantiated canvas remains.
        Game_UI[] uis = FindObjectsOfType<Game_UI>();
        for (int i = 0; i < uis.Length; i++)
        {
            Destroy(uis[i].gameObject);
        }

        GameObject ui = Instantiate(Resources.Load("Game_UI_Canvas")) as GameObject;

        if (!ui.activeSelf)
        {
            ui.SetActive(true);
        }
        return true;
    }
    #endregion

    #region pause
    bool isPaused = false;
    public bool isGamePaused
    {
        get { 
            return isPaused;
        }
    }

    void HandlePauseGame()
    {
        Pause();
    }

    /// <summary>
    /// The guard keeps repeated calls from starting a second PauseUpdate. fixedDeltaTime follows
    /// timeScale: 0 here and 0.02 on unpause.
    /// </summary>
    public void Pause()
    {
        if (isPaused)
            return;

        Time.timeScale = 0;
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        isPaused = true;
        StartCoroutine(PauseUpdate());
    }

    public void UnPause()
    {
        if (!isPaused)
            return;

        // Ends PauseUpdate, but also any SpawnShip or other coroutine still running on this
        // component.
        StopAllCoroutines();

        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02F * Time.timeScale;
        isPaused = false;
    }

    /// <summary>
    /// Without a ship, the loop never runs. Otherwise the input controller gets unscaled frame time
    /// every frame, so it keeps responding while timeScale is 0.
    /// </summary>
    IEnumerator PauseUpdate()
    {
        if (!RefsCenter.PlayerShip)
            yield break;

        InputControler ic = RefsCenter.PlayerShip.GetPlayerBehaviour<InputControler>();
        
        while (isPaused)
        {
            ic.PauseUpdate(Time.unscaledDeltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion
}
