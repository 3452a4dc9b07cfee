/*
 * One takeover point of a hold-to-action objective. Entering its trigger as the player shows the
 * take-over button and marks it as the executor's current point; Complete marks it taken, reports
 * to the executor and removes its box collider so it stops reacting.
 */
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveObject : MonoBehaviour
	{
		private SideObjective sideObjective;
		private bool isObjectTakenOver;

		public void Init ( SideObjective sideObjective )
		{
			this.sideObjective = sideObjective;
		}

		public void Complete ()
		{
			isObjectTakenOver = true;
			GetSideObjectiveHoldToAction.OnObjectTakenOver(this);
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			if (boxCollider != null)
				Destroy(boxCollider);
		}

		private void OnTriggerEnter ( Collider coll )
		{
			// A taken point or finished objective no longer offers the button.
			if ( !coll.CompareTag("Player") || sideObjective.isCompleted || isObjectTakenOver )
				return;

			if ( sideObjective.objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION )
				TakeOverSystem.OnPlayerInsideTakeOverTrigger.Invoke(sideObjective, sideObjective.TakeOverButtonText);

			GetSideObjectiveHoldToAction.currSideObjectiveObject = this;
		}

		private void OnTriggerExit ( Collider coll )
		{
			if ( !coll.CompareTag("Player") )
				return;

			// Leaving hides the button even for a point already taken.
			if ( sideObjective.objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION )
				TakeOverSystem.OnPlayerOutsideTakeOverTrigger.Invoke();
		}
	
		SideObjectiveHoldToAction GetSideObjectiveHoldToAction
		{
			get { return ( (SideObjectiveHoldToAction)sideObjective.connectedObjective ); }
		}
	}
}
