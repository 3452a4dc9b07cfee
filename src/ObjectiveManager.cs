/*
 * Drives a mission through ordered stages of objectives held in currentObjectivesGroup, with
 * currObjectives indexing the active stage. It hears the rest of the game through static events
 * that Awake subscribes to and OnDestroy removes. When every objective in the active stage is
 * completed, the index advances and the next stage's objectives are activated. Once the index
 * passes the last stage the mission succeeds, and the end is announced only after the last dialog
 * has played. A failed objective ends the mission, with the end event a second later. Mission
 * start also charges the arena or energy cost.
 */
using PlanetWars.GameCore.Energy;
using PlanetWars.ObjectiveSystem.SideObjectives;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

[DisallowMultipleComponent]
public class ObjectiveManager : Singleton<ObjectiveManager>
{
	public ObjectivesGroup currentObjectivesGroup;

	/// <summary>
	/// Returns null when the index is past the last stage or that entry is null.
	/// </summary>
	public Objectives currentObjectives
	{
		get
		{
			Objectives val;
			if (currentObjectivesGroup.objectives.Count > currObjectives &&
			    currentObjectivesGroup.objectives[currObjectives] != null)
				val = currentObjectivesGroup.objectives[currObjectives];
			else val = null;
			return val;
		}
	}
	public int GetObjectiveCount
	{
		// Total objectives across all stages, not just the active one.
		get
		{
			int result = 0;

			for (int i = 0; i < currentObjectivesGroup.objectives.Count; i++)
			{
				for (int j = 0; j < currentObjectivesGroup.objectives[i].objective.Count; j++)
				{
					result++;
				}
			}



			return result;
		}
	}

	int currObjectives;

	bool dialogsAreDone;
	bool isSuccess;

	[HideInInspector]
	public DialogManager dialogManager;

	public delegate void onObjectiveChanged(Objective objective);
	public delegate void onObjectiveCompleted(Objective objective);
	public delegate void onObjectiveFailed(Objective objective);
	public static onObjectiveCompleted OnObjectiveCompleted;
	public static onObjectiveFailed OnObjectiveFailed;
	public static onObjectiveChanged OnObjectiveChanged;
	/// <summary>
	/// These actions start as no-op lambdas, so they can be invoked with no subscribers; the three
	/// delegate fields above start null.
	/// </summary>
	public static Action<bool> OnMissionEnd = (a) => { };
	public static Action OnObjectivesFinished = () => { };
	public static Action<InventoryItem> OnElementCollected = (a) => { };

	public static Action OnMissionBegan = () => { };

	protected override void Awake()
	{
		base.Awake();

		OnObjectiveCompleted += HandleOnObjectiveCompleted;

		OnObjectiveFailed += HandleOnObjectiveFailed;


		OnMissionBegan += HandleOnMissionBegan;
		OnElementCollected += HandleOnElementCollected;

		DialogManager.OnLastDialogPlayed += HandleOnLastDialogPlayed;

		LevelManager.OnPlayerSpawned += HandleOnPlayerSpawned;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		OnObjectiveCompleted -= HandleOnObjectiveCompleted;

		OnObjectiveFailed -= HandleOnObjectiveFailed;


		OnMissionBegan -= HandleOnMissionBegan;
		OnElementCollected -= HandleOnElementCollected;

		DialogManager.OnLastDialogPlayed -= HandleOnLastDialogPlayed;

		LevelManager.OnPlayerSpawned -= HandleOnPlayerSpawned;
	}

	void StartFirstObjective()
	{
		// Needs at least one stage; activates stage 0 and clears its completed flags.
		List<Objective> objectives = new List<Objective>(currentObjectivesGroup.objectives[0].objective);

		for (int i = 0; i < objectives.Count; i++)
		{
			objectives[i].Activate();
			objectives[i].isCompleted = false;
		}
	}

	#region Event handlers
	private void HandleOnPlayerSpawned()
	{
		SpawnObjectiveArrow();
	}

	void HandleOnObjectiveCompleted(Objective objective)
	{
		objective.Deactivate();
		objective.isCompleted = true;

		if (OnObjectiveChanged != null)
		{
			OnObjectiveChanged(null);
		}

		bool hasUnfinishedObjectives = false;//Check if we should proceed to next objective group
		// Past the last stage, completions only deactivate the objective.
		if (currentObjectives == null) return;
		for (int i = 0; i < currentObjectives.objective.Count; i++)
		{
			if (!currentObjectives.objective[i].isCompleted)
			{
				hasUnfinishedObjectives = true;
				break;
			}
		}

		if (!hasUnfinishedObjectives)
		{
			currentObjectives.isCompleted = true;
			currObjectives++;
		}

		// Returns before the completion sound when this finished the mission.
		if (CheckIfMissionCompleted()) return;

		if (currentObjectivesGroup.objectives.Count <= currObjectives)
		{
			OnObjectiveChanged(null);
			return;
		}
		if (OnObjectiveChanged != null)
		{
			List<Objective> incompleteObjectives = new List<Objective>();
			for (int o = 0; o < currentObjectives.objective.Count; o++)
				if (!currentObjectives.objective[o].isCompleted)
					incompleteObjectives.Add(currentObjectives.objective[o]);
		}

		if (!hasUnfinishedObjectives)
		{
			// Reached only after advancing, so currObjectives now names the next stage.
			for (int i = 0; i < currentObjectivesGroup.objectives[currObjectives].objective.Count; i++)
			{
				//Start objectives in the next group
				currentObjectivesGroup.objectives[currObjectives].objective[i].isCompleted = false;
				currentObjectivesGroup.objectives[currObjectives].objective[i].gameObject.SetActive(true);
				currentObjectivesGroup.objectives[currObjectives].objective[i].Activate();
			}
		}
		SoundSystem.Play2DOneShot(SoundId.ObjectiveComplited);
	}

	void HandleOnObjectiveFailed(Objective objective)
	{
		MissionFailed();
	}

	void HandleOnElementCollected(InventoryItem inventoryItem)
	{
		if (inventoryItem != null && currentObjectives != null && currentObjectives.objective != null)
		{
			for (int i = 0; i < currentObjectives.objective.Count; i++)
			{
				if (currentObjectives.objective[i] != null)
				{
					if (currentObjectives.objective[i].objectiveType == EObjectiveType.OBJECTIVE_TYPE_GATHER_ALL)
					{
						if (currentObjectives.objective[i].gatherInventory != null && currentObjectives.objective[i].gatherInventory.pref != null)
						{
							// Items match gather-all objectives by prefab reference, not by the
							// item instance.
							if (currentObjectives.objective[i].gatherInventory.pref == inventoryItem.pref)
							{
								currentObjectives.objective[i].CollectElement(inventoryItem);
							}

						}

					}
				}
			}
		}

		// Runs even when no item matched, so a group that is already exhausted ends the mission
		// from here, unless it has already ended.
		if (!isSuccess)
			CheckIfMissionCompleted();
	}

	#endregion

	#region Mission status check methods
	private bool CheckIfMissionCompleted()
	{
		//No more objective groups to do
		if (currentObjectivesGroup.objectives.Count <= currObjectives)
		{
			MissionCompleted();
			return true;
		}
		return false;
	}

	private void MissionCompleted()
	{

		isSuccess = true;
		OnObjectivesFinished();
		// Waits for the last dialog before the end panel; if it already played, the panel shows at
		// once.
		StartCoroutine(CheckIfDialogsAreFinished());
	}

	private void MissionFailed()
	{
		isSuccess = false;
		ShowEndPanel();
	}
	#endregion

	#region Event hook handlers

	void HandleOnMissionBegan()
	{
		// Without a player ship none of the start work runs, including starting stage 0.
		if (RefsCenter.PlayerShip)
		{
			AnalyticsWrapper.LogEvent("shipChosen", new Dictionary<string, object>
			{
				{"ship", RefsCenter.PlayerShip.shipType.ToString()}
			});
			AnalyticsWrapper.LogEvent("levelLoaded", new Dictionary<string, object>
			{
				{"level", SceneManager.GetActiveScene().name}
			});

			StartFirstObjective();
			CreateLevelTime();

			// Arena scenes, by name prefix, cost gold at lastArenaId; other missions cost energy
			// by the mission's energyCostIndex.
			if (SceneManager.GetActiveScene().name.StartsWith("Arena"))
				PlayerData.Data.gold -= DataCenter.arenasDatabase.Get.arenas[PlayerData.Data.lastArenaId].arenaCost;
			else if (RefsCenter.CurrentMission != null)
			{
				EnergyController.AddEnargy(-1 * DataCenter.coreData.Get.energy.energyMissionCost[RefsCenter.CurrentMission.energyCostIndex]);
				// The first character of the mission key is read as a digit: '3' - '0' gives
				// planet 3.
				PlayerData.Data.lastPlanetId = PlayerData.GetCurrentMisisonKey()[0] - '0';
			}
		}
	}

	void CreateLevelTime()
	{
		GameObject go = new GameObject();
		go.name = "LevelTime";
		go.AddComponent<LevelTime>();
	}
	void HandleOnLastDialogPlayed()
	{
		dialogsAreDone = true;
	}

	#endregion


	IEnumerator CheckIfDialogsAreFinished()
	{
		while (dialogsAreDone == false)
		{
			// Polls once per frame until HandleOnLastDialogPlayed sets the flag.
			yield return new WaitForEndOfFrame();
		}
		ShowEndPanel();
	}

	void ShowEndPanel()
	{
		// Success ends at once; failure waits one second before the end event and pause.
		if (isSuccess)
		{
			OnMissionEnd(isSuccess);
			LevelManager.Instance.Pause();
		}
		else StartCoroutine(OnMissionEndDelay());
	}

	IEnumerator OnMissionEndDelay()
	{
		yield return new WaitForSeconds(1f);
		OnMissionEnd(isSuccess);
		LevelManager.Instance.Pause();
	}


	/// <summary>
	/// On player spawn, mounts the arrow3D prefab on the camera controller, 0.4 up and 1.2 forward
	/// in its local space; nothing happens without a controller.
	/// </summary>
	void SpawnObjectiveArrow()
	{

		CameraControler camManager = FindObjectOfType<CameraControler>();

		if (camManager == null) return;
		GameObject arrow = Instantiate(Resources.Load("arrow3D")) as GameObject;
		 
		arrow.transform.SetParent(camManager.transform);
		arrow.transform.localPosition = new Vector3(0, 0.4f, 1.2f);


	}

	#region Editor addition methods
	public void CreateObjectiveGroup()
	{
		GameObject go = new GameObject();
		// Editor helper; the name uses the current child count, so it can repeat after children
		// are removed.
		go.name = "ObjectiveGroup_" + transform.childCount;
		go.AddComponent<ObjectivesGroup>();
		go.transform.parent = transform;
	}

	public void AddDialogManager()
	{
		if (gameObject.GetComponent<DialogManager>() == null)
			gameObject.AddComponent<DialogManager>();
	}

	#endregion
}
