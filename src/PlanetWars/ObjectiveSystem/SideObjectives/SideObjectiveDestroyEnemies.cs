/*
 * Listens to DestroyMe's destroy event while enabled and counts the destroyed objects that are
 * IntelligentEnemy. Init sets the target count from destroyEnemiesCount. Each counted enemy
 * updates percent, so 3 of 10 gives 0.3, and completion is reported when the count equals the
 * target.
 */
using PlanetWars.Enemies;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	/// <summary>
	/// Counts destroyed enemies of any kind (those DestroyMe counts as enemies) until
	/// destroyEnemiesCount is reached.
	/// </summary>
	public class SideObjectiveDestroyEnemies : SideObjectiveExecutorBase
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
			sideObjective.maxCount = sideObjective.destroyEnemiesCount;
		}

		void HandleOnObjectDestory ( GameObject obj, DestructibleObject destructibleObject )
		{
			if ( destructibleObject is IntelligentEnemy )
			{
				sideObjective.count++;
				UpdateObjective();
			}
		}

		protected override void UpdateObjective ()
		{
			// The cast to float keeps 3 / 10 from truncating to 0.
			sideObjective.percent = (float)sideObjective.count / sideObjective.maxCount;

			if ( sideObjective.count == sideObjective.maxCount )
			{
				ObjectiveCompleted();
			}
		}
	}
}
