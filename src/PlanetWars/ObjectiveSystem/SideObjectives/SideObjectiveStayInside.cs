using System.Collections;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	/// <summary>
	/// Completes after the player stays inside the box trigger for sideObjective.time seconds
	/// without leaving.
	/// </summary>
	public class SideObjectiveStayInside : SideObjectiveExecutorBase
	{
		bool isInsideTrigger;

		public void Init ( SideObjective sideObjective )
		{
			InitBase( sideObjective );
			StartCoroutine(CheckIfIsInsideAnyTrigger());
		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		void OnTriggerEnter ( Collider coll )
		{
			if ( !coll.CompareTag("Player") || sideObjective.isCompleted )
				return;
		}

		void OnTriggerExit ( Collider coll )
		{
			if ( !coll.CompareTag("Player") )
				return;

			isInsideTrigger = false;
			// Leaving resets the timer, so the time must be spent in one continuous stay.
			sideObjective.stayTime = 0f;
		}

		/// <summary>
		/// The flag is raised again each physics step the player stays inside, so an exit in a
		/// later step of the same frame still clears it.
		/// </summary>
		IEnumerator OnTriggerStay ( Collider coll )
		{
			if ( !coll.CompareTag("Player") )
				yield break;

			isInsideTrigger = true;

			yield return new WaitForEndOfFrame();
		}

		IEnumerator CheckIfIsInsideAnyTrigger ()
		{
			while ( true )
			{
				if ( !sideObjective.isCompleted && isInsideTrigger )
				{
					sideObjective.stayTime += Time.deltaTime;
					if ( sideObjective.stayTime >= sideObjective.time )
					{
						ObjectiveCompleted();

						// Removing the trigger stops further enter and stay events once completed;
						// the loop keeps running but skips because isCompleted is set.
						Destroy(GetComponent<Collider>());
					}
				}

				yield return new WaitForEndOfFrame();
			}
		}

		protected override void UpdateObjective ()
		{
		}
	}
}
