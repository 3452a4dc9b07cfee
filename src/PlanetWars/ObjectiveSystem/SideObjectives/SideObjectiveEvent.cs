/*
 * Bridges the static side-objective completion event to this object's inspector-set UnityEvent,
 * firing it only when the completed objective is the SideObjective on the same GameObject.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveEvent : MonoBehaviour
	{
		private SideObjective sideObjective;

		public UnityEvent OnObjectiveCompletedAction;

		void OnEnable ()
		{
			sideObjective = GetComponent<SideObjective>();
			SideObjective.OnSideObjectiveCompleted += HandleOnSideObjectiveCompleted;
		}

		void OnDisable ()
		{
			SideObjective.OnSideObjectiveCompleted -= HandleOnSideObjectiveCompleted;
		}

		private void HandleOnSideObjectiveCompleted ( SideObjective sideObjective, string description )
		{
			// Reference comparison filters out other side objectives' completions.
			if ( this.sideObjective != sideObjective )
				return;

			OnObjectiveCompletedAction.Invoke();
		}
	}
}
