/*
 * Tracks a destroy-all side objective: each destroyed object still in the objective's objectsList
 * is removed, and progress is the share removed since Init. The objective completes when the list
 * becomes empty.
 */
using PlanetWars.Enemies;
using System;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveDestroyAll : SideObjectiveExecutorBase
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
			sideObjective.maxCount = sideObjective.objectsList.Count;
		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		protected override void UpdateObjective ()
		{
			// Example: maxCount 4 with one object left gives count 3 and percent 0.75.
			sideObjective.count = sideObjective.maxCount - sideObjective.objectsList.Count;
			sideObjective.percent = (float)sideObjective.count / sideObjective.maxCount;

			if ( sideObjective.objectsList.Count == 0 )
			{
				ObjectiveCompleted();
			}
		}

		void HandleOnObjectDestory ( GameObject obj, DestructibleObject destructibleObject )
		{
			// Objects not in the list, including ones already removed, are ignored, so each target
			// counts once.
			if ( sideObjective.objectiveType != ESideObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL || !sideObjective.objectsList.Contains(obj) )
				return;

			RemoveObj(obj);
			UpdateObjective();
		}

		void RemoveObj ( GameObject obj )
		{
			sideObjective.objectsList.Remove(obj);
		}
	}
}
