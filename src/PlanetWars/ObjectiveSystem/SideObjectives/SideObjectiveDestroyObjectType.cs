/*
 * Counts destructions of one configured kind of object for a side objective, listening to every
 * DestroyMe destruction and filtering by the DestructibleObject's runtime type. Progress is count
 * over destroyObjectsCount, and the objective completes when the count reaches that number
 * exactly.
 */
using PlanetWars.Enemies;
using PlanetWars.Enemies.AI;
using System;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveDestroyObjectType : SideObjectiveExecutorBase
	{
		void OnEnable ()
		{
			DestroyMe.OnDestroyObject += HandleOnObjectDestory;
		}

		void OnDisable ()
		{
			DestroyMe.OnDestroyObject -= HandleOnObjectDestory;
		}

		public void Init ( SideObjective sideObjective )
		{
			InitBase( sideObjective );
			sideObjective.maxCount = sideObjective.destroyObjectsCount;
		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		void HandleOnObjectDestory ( GameObject obj, DestructibleObject destructibleObject )
		{
			if ( isValidType(destructibleObject) )
			{
				// Counting continues after completion, so percent can exceed 1, but the equality
				// check in UpdateObjective fires only once.
				sideObjective.count++;

				UpdateObjective();
			}
		}

		private bool isValidType ( DestructibleObject destructibleObject )
		{
			if ( sideObjective.objectiveType != ESideObjectiveType.OBJECTIVE_DESTROY_N_OBJECTS_OF_TYPE )
				return false;

			// The as casts match subclasses too. Buildings count when their DestroyMe has no
			// derbiesPrefab, or one whose name does not start with DerbiesCyc.
			if ( sideObjective.destroyObjectType == EDestroyObjectType.DESTROY_OBJECT_TYPE_BUILDING && destructibleObject as Building != null )
			{
				if ( ( destructibleObject ).GetComponent<DestroyMe>().derbiesPrefab == null ||
					( destructibleObject.GetComponent<DestroyMe>().derbiesPrefab != null && !destructibleObject.GetComponent<DestroyMe>().derbiesPrefab.name.StartsWith("DerbiesCyc") ) )
					return true;
			}

			if ( sideObjective.destroyObjectType == EDestroyObjectType.DESTROY_OBJECT_TYPE_TURRET && destructibleObject as Turret != null )
				return true;

			if ( sideObjective.destroyObjectType == EDestroyObjectType.DESTROY_OBJECT_TYPE_FIGHTER && destructibleObject as Fighter != null )
				return true;

			if ( sideObjective.destroyObjectType == EDestroyObjectType.DESTROY_OBJECT_TYPE_TANK && destructibleObject as Tank != null )
				return true;

			return false;
		}

		protected override void UpdateObjective ()
		{
			sideObjective.percent = (float)sideObjective.count / sideObjective.maxCount;

			// Example: with destroyObjectsCount 3 the third matching destruction completes it.
			if ( sideObjective.count == sideObjective.maxCount )
			{
				ObjectiveCompleted();
			}
		}
	}
}
