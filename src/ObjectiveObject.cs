/*
 * Stands in for an objective object and swaps itself for a real instance of prefab. On enable it
 * waits to the end of the frame, then spawns the prefab at its own position and rotation under the
 * same parent. It copies its destroy actions onto the spawned object and points matching dialog
 * and side-objective references at the new object. It then destroys itself and reports the spawn
 * when the new object is a DestructibleObject.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using PlanetWars.Enemies;
using PlanetWars.ObjectiveSystem.SideObjectives;

public class ObjectiveObject : MonoBehaviour
{
	public GameObject prefab;
	[HideInInspector]
	public DestroyActionManager dam;
	DestroyActionManager destroyActionManager;

	public System.Action<DestructibleObject> OnObjectiveSpawned = (a) => { };

	public bool isObjective
	{
		get
		{
			// True when the parent carries an Objective component.
			return transform.parent != null && transform.parent.GetComponent<Objective>();
		}
	}

	void OnEnable()
	{
		//Start coroutine that will spawn Objective object
		StartCoroutine(PrepareToSpawn());
	}

	IEnumerator PrepareToSpawn()
	{
		yield return new WaitForEndOfFrame();
		this.Spawn();
	}

	/// <summary>
	/// Spawn replacement.
	/// </summary>
	public void Spawn()
	{
		//There really should be no point in listening if there's no spawnee :)
		if (prefab == null) return;

		GameObject spawnedObject = Instantiate(prefab, this.transform.position, this.transform.rotation);
		spawnedObject.transform.SetParent(transform.parent);

		// Only a placeholder carrying its own DestroyActionManager passes its actions on.
		destroyActionManager = GetComponent<DestroyActionManager>();
		if (destroyActionManager != null)
			AddDestroyActionManagerGlobal(spawnedObject);

		OverrideObjectsInDilogs(spawnedObject);

		OverrideObjectsInSideObjectives(spawnedObject);

		//Destroy himself
		Destroy(gameObject);

		//Check if he's actually a destructible object
		if (spawnedObject.GetComponent<DestructibleObject>())
			//Notify people :)
			OnObjectiveSpawned(spawnedObject.GetComponent<DestructibleObject>());
	}

	void OverrideObjectsInDilogs(GameObject newObj)
	{
		//Do not proceed if its objective.
		if (isObjective)
			return;
		// take dialogs
		DialogManager dialog = FindObjectOfType<DialogManager>();
		if (dialog == null || dialog.dialog == null)
			return;

		for (int i = 0; i < dialog.dialog.dialog.Count; i++)
		{
			if (dialog.dialog.dialog[i].startAfter == StartAfter.START_AFTER_EVENT)
			{
				if (dialog.dialog.dialog[i].startEvent == StartEvent.START_EVENT_ON_DESTROY_OBJECTS)
				{
					// Dialog targets match the placeholder by name, so any placeholder sharing
					// that name adds its spawn too.
					if (dialog.dialog.dialog[i].objectsToDestroy.Find(x => x.name.Equals(gameObject.name)) != null)
					{
						if (newObj != null)
						{
							dialog.dialog.dialog[i].objectsToDestroyInGame.Add(newObj);
						}
					}
				}
			}
		}
	}

	void OverrideObjectsInSideObjectives(GameObject newObj)
	{
		ObjectivesGroup group = ObjectiveManager.Instance.currentObjectivesGroup;
		for (int j = 0; j < group.sideObjectives.Count; j++)
		{
			// Destroy-N-of-type side objectives are left alone; others have the placeholder's
			// entry replaced in place, first match only.
			if (group.sideObjectives[j].objectiveType == ESideObjectiveType.OBJECTIVE_DESTROY_N_OBJECTS_OF_TYPE) continue;

			SideObjective so = group.sideObjectives[j];

			if (so.objectsList.Contains(gameObject))
			{
				int index = so.objectsList.FindIndex(x => x.gameObject.Equals(gameObject));
				if (index == -1) continue;

				so.objectsList[index] = newObj;
			}
		}
	}

	void AddDestroyActionManagerGlobal(GameObject obj)
	{
		DestroyMe dme = obj.GetComponent<DestroyMe>();

		if (dme == null) return;

		// After AddDestroyAction, the manager found on the same object gets the placeholder's
		// actions and maxValue; without DestroyMe or a manager nothing is copied.
		dme.AddDestroyAction();

		DestroyActionManager dam = dme.GetComponent<DestroyActionManager>();
		if (dam == null) return;

		dam.DestroyActions = destroyActionManager.DestroyActions;
		dam.maxValue = destroyActionManager.maxValue;
	}

	/// <summary>
	/// Editor-side setup: adds a manager to the placeholder and caches it in dam.
	/// </summary>
	public void AddDestroyActionManagerLocal()
	{


		gameObject.AddComponent<DestroyActionManager>();

		LookForDestroyActionManager();
	}

	public void LookForDestroyActionManager()
	{
		dam = GetComponent<DestroyActionManager>();
	}
}
