/*
 * Base for the per-type executors SideObjective creates: Init stores the owning objective,
 * subclasses recompute progress in UpdateObjective, and completion is routed to
 * ObjectiveCompletedInThisGame.
 */
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public abstract class SideObjectiveExecutorBase : MonoBehaviour
	{
		protected SideObjective sideObjective;

		protected abstract void UpdateObjective ();

		protected virtual void InitBase ( SideObjective sideObjective )
		{

			this.sideObjective = sideObjective;
		}

		protected virtual void Start ()
		{
		}

		protected virtual void ObjectiveCompleted ()
		{
			sideObjective.ObjectiveCompletedInThisGame();
		}
	}
}
