/*
 * Drives only the jet engines, through the base update; its own UpdateData has no body, so the
 * game-state checks in Update change nothing.
 */
using PlanetWars;
using UnityEngine;

namespace PlanetWars.Player
{
	public class PlayerModelBehaviour_Ship_X_5 : PlayerModelBehavior
	{
		[Tooltip("Wpływ patrzenia kamery w osi pionowej na odchylenie silników.")]
		public float VerticalFact = 0.5f;

		protected void UpdateData()
		{
		}

		protected override void Update()
		{
			base.Update();

			if (LevelManager.Instance == null || !LevelManager.Instance.hasGameBegan)
			{
				return;
			}

			if (LevelManager.Instance.isGamePaused)
			{
				return;
			}

			UpdateData();
		}
	}
}
