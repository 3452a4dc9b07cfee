/*
 * Checks, once the objectives finish, whether the player or a chosen ally kept its health above a
 * percentage of what it had when this executor was initialised. maxCount holds that percentage
 * threshold.
 */
using PlanetWars.Player;
using UnityEngine;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	public class SideObjectiveKeepAllyLifeAbove : SideObjectiveExecutorBase
	{
		float maxLife;
		bool isPlayer;

		void OnEnable ()
		{
			ObjectiveManager.OnObjectivesFinished += HandleOnObjectivesFinished;
		}

		void OnDisable ()
		{
			ObjectiveManager.OnObjectivesFinished -= HandleOnObjectivesFinished;
		}

		public void Init ( SideObjective sideObjective )
		{
			InitBase( sideObjective );
			isPlayer = sideObjective.isPlayer;
			if (isPlayer){
				sideObjective.maxCount = sideObjective.allyLifeAboveValue;
				// The HP at Init counts as 100%, not necessarily the full maximum.
				maxLife = RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>().currentHP;
			}
			else{
				sideObjective.maxCount = sideObjective.allyLifeAboveValue;
				maxLife = sideObjective.ally.Hp;
			}

		}

		protected override void InitBase ( SideObjective sideObjective )
		{
			base.InitBase( sideObjective );
		}

		void HandleOnObjectivesFinished ()
		{
			UpdateObjective();
		}

		protected override void UpdateObjective ()
		{
			if (isPlayer){
				// Strict comparison: reference 200, threshold 50 and current 120 give 60 and
				// complete, while exactly 100 does not.
				if(RefsCenter.PlayerShip.GetPlayerBehaviour<PlayerHpManager>().currentHP / maxLife * 100f > sideObjective.maxCount ){
					ObjectiveCompleted();
				}
			}
			else{
				if(sideObjective.ally != null && sideObjective.ally.Hp / maxLife * 100f > sideObjective.maxCount ){
					ObjectiveCompleted();
				}
			}

		}
	}
}
