/*
 * Tracks a gather side objective by listening for collected inventory elements and keeping those
 * whose prefab matches the objective's configured item. Each match is added to objectsList; count
 * and percent follow the list size, and the objective completes when it equals gatherCount.
 */
using SOLRANEX.Inventory;
using System;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveGatherAll : SideObjectiveExecutorBase
	{
		void OnEnable ()
		{
			ObjectiveManager.OnElementCollected += HandleOnObjectiveCollected;
		}

		void OnDisable ()
		{
			ObjectiveManager.OnElementCollected -= HandleOnObjectiveCollected;
		}

		public void Init ( SideObjective sideObjective )
		{
			InitBase( sideObjective );
			sideObjective.maxCount = sideObjective.gatherCount;
		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		void HandleOnObjectiveCollected ( InventoryItem inventoryItem )
		{
			// Matching is by the pref field, so any instance of the configured item counts.
			if ( sideObjective.objectiveType != ESideObjectiveType.OBJECTIVE_TYPE_GATHER_ALL || sideObjective.inventoryItem.pref != inventoryItem.pref )
				return;

			CollectInventoryItem(inventoryItem);
			UpdateObjective();
		}

		void CollectInventoryItem ( InventoryItem inventoryItem )
		{
			sideObjective.objectsList.Add(inventoryItem.gameObject);
		}

		protected override void UpdateObjective ()
		{
			sideObjective.count = sideObjective.objectsList.Count;
			sideObjective.percent = (float)sideObjective.count / sideObjective.maxCount;

			// Equality check: e.g. gatherCount 5 completes on the fifth match only.
			if ( sideObjective.gatherCount == sideObjective.objectsList.Count )
			{
				ObjectiveCompleted();
			}
		}
	}
}
