/*
 * Holds a group's ordered objective stages and its side objectives, with editor helpers that add
 * child objects for objectives, triggers and side objectives. Each child is named after the
 * group's current child count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlanetWars.ObjectiveSystem.SideObjectives;
using PlanetWars.Enemies;
using Random = UnityEngine.Random;

[DisallowMultipleComponent]
[ExecuteInEditMode]
public class ObjectivesGroup : MonoBehaviour
{
	/// <summary>
	/// Stages in order; ObjectiveManager indexes them.
	/// </summary>
	public List<Objectives> objectives;
	public List<SideObjective> sideObjectives = new List<SideObjective>();

	public void CreateObjective(bool isTrigger)
	{
		GameObject go = new GameObject();
		go.name = "Objective_" + transform.childCount;
		go.AddComponent<Objective>();
		go.transform.parent = transform;

		// Trigger objectives get a trigger BoxCollider and layer 27, as CreateTrigger does.
		if (isTrigger)
		{
			Collider col = go.AddComponent<BoxCollider>();
			col.isTrigger = true;
			go.layer = 27;
		}
	}

	public void CreateTrigger()
	{
		GameObject go = new GameObject();
		go.name = "Trigger_" + transform.childCount;
		go.transform.parent = transform;
		go.layer = 27;
		go.AddComponent<TriggerEvent>();
		Collider col = go.AddComponent<BoxCollider>();
		col.isTrigger = true;
	}


	public void CreateGatherObjective()
	{
		GameObject go = new GameObject();
		go.name = "Objective_" + transform.childCount;
		go.AddComponent<Objective>();
		go.transform.parent = transform;
	}

	/// <summary>
	/// Registers the new side objective in sideObjectives, then drops any null entries left in the
	/// list.
	/// </summary>
	public void CreateSideObjective()
	{
		GameObject go = new GameObject();
		go.name = "SideObjective_" + transform.childCount;
		SideObjective so = go.AddComponent<SideObjective>();
		// The id is the current time in ticks, so side objectives made apart get distinct ids.
		so.objectiveId = (int)(DateTime.Now.Ticks % int.MaxValue);
		go.transform.parent = transform;

		//Should not happen
		if (sideObjectives == null)
		{
			sideObjectives = new List<SideObjective>();
		}

		sideObjectives.Add(so);

		//Remove null objectives - to preclude script crashes in editor
		if (sideObjectives.Count > 0)
		{
			for (int i = 0; i < sideObjectives.Count; i++)
			{
				if (sideObjectives[i] == null)
				{
					sideObjectives.RemoveAt(i);
					// Steps back so the element shifted into slot i is checked too.
					i--;
				}
			}
		}
	}
}
