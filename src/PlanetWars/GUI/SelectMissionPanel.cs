/*
 * Ties planet switching to this panel's visibility: whenever its content is set active or
 * inactive, the same flag is passed to the MissionPlanetChange lock.
 */
using ElsaFen.UI;
using PlanetWars.Data;
using UnityEngine;
using ElsaFen.Serialization;
using PlanetWars.GameCore.Energy;
using PlanetWars.LoadingScreen;
using ElsaFen.Popups;

namespace PlanetWars.GUI
{
	public class SelectMissionPanel : PrimePanel
	{

		[SerializeField]
		private MissionPlanetChange			missionPlanetChange;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void SetContent( bool active )
		{
			base.SetContent(active);

			// Passes the panel's new active state straight through as the lock value.
			missionPlanetChange.LockSwitchPlanets(active);
		}

		protected override void ShowContent()
		{
			base.ShowContent();
		}

		protected override void HideContent()
		{
			base.HideContent();
		}

	}
}
