/*
 * Drives a hold-to-action side objective made of several takeover points. Start collects the
 * SideObjectiveObject children moved under it, sets maxCount to their number and initialises them;
 * TakeOverObjective accumulates hold time for the point the player is in, and each finished point
 * raises count until all are done.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveHoldToAction : SideObjectiveExecutorBase
	{
		public SideObjectiveObject currSideObjectiveObject;

		public void Init ( SideObjective sideObjective, int time )
		{
			InitBase( sideObjective );
		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		protected override void Start ()
		{
			// Start runs after SideObjective.Start has called Init, so sideObjective is already
			// set here.
			base.Start();

			SideObjectiveObject[] sideObjectiveObject = GetComponentsInChildren<SideObjectiveObject>();
			sideObjective.sideObjectiveObjectList = sideObjectiveObject.ToList();
			sideObjective.maxCount = sideObjective.sideObjectiveObjectList.Count;
			for ( int i = 0 ; i < sideObjective.sideObjectiveObjectList.Count ; i++ )
			{
				sideObjective.sideObjectiveObjectList[i].Init( sideObjective );
			}
		}

		public void OnObjectTakenOver ( SideObjectiveObject sideObjectiveObject )
		{
			if ( sideObjective.sideObjectiveObjectList.Contains(sideObjectiveObject) )
			{
				sideObjective.count++;
			}

			UpdateObjective();
		}

		protected override void UpdateObjective ()
		{
			sideObjective.percent = (float)sideObjective.count / sideObjective.maxCount;

			if ( sideObjective.count >= sideObjective.sideObjectiveObjectList.Count )
			{
				ObjectiveCompleted();
			}
		}

		public void TakeOverObjective ()
		{
			// Called every frame of a hold through TakeOverSystem.Update; e.g. with time 3, about
			// 180 frames at 60 fps complete a point.
			sideObjective.stayTime += Time.deltaTime;
			if ( !sideObjective.isCompleted && sideObjective.stayTime >= sideObjective.time )
			{
				// Hides the take-over button before completing the point, then the timer restarts
				// for the next one.
				TakeOverSystem.OnPlayerOutsideTakeOverTrigger.Invoke();
				if ( currSideObjectiveObject != null )
				{
					currSideObjectiveObject.Complete();
				}
				sideObjective.stayTime = 0;
			}
		}
	}
}
