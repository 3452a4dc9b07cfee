/*
 * Tilts a single engine from vertical look input alone, around 0.5, each frame after the base jet
 * update, once the game has begun and is not paused.
 */
using PlanetWars;
using UnityEngine;

namespace PlanetWars.Player
{
	public class PlayerModelBehaviour_Ship_D_04 : PlayerModelBehavior
	{
		public Transform engineLeft;

		public float engineLeftMaxAngle = 1.0f;
		public float engineLeftMinAngle = -1.0f;

		[Tooltip("Wpływ patrzenia kamery w osi pionowej na odchylenie silników.")]
		public float VerticalFact = 0.5f;

		protected void UpdateData()
		{
			Vector2 rotData = pc.RotateDataSmooth;

			// With VerticalFact 0.5 and rotData.y 1, the factor is 1.0 and the engine reaches
			// engineLeftMaxAngle.
			float engLeftFact = 0.5f + VerticalFact * rotData.y;

			OnEngine_0_ValueChanged(engLeftFact);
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

		public void OnEngine_0_ValueChanged(float value)
		{
			float engineAngle = (engineLeftMaxAngle - engineLeftMinAngle) * value + engineLeftMinAngle;

			engineLeft.localEulerAngles = new Vector3(engineAngle, 0, 0);
		}
	}
}
