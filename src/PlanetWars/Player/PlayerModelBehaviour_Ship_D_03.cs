/*
 * Tilts a ship model's two engines each frame, after the base jet update, once the game has begun
 * and is not paused. It uses the same throttle, rotation, vertical-look and strafe factors as the
 * copter model, but has no fins or rotors.
 */
using PlanetWars;
using UnityEngine;

namespace PlanetWars.Player
{
	public class PlayerModelBehaviour_Ship_D_03 : PlayerModelBehavior
	{
		public Transform engineLeft;
		public Transform engineRight;

		public float engineLeftMaxAngle = 1.0f;
		public float engineLeftMinAngle = -1.0f;
		public float engineRightMaxAngle = 1.0f;
		public float engineRightMinAngle = -1.0f;

		[Header("Engine Rotation Factors")]
		[Tooltip("Wpływ prędkości na odchylenie silników.")]
		public float SpeedFact = 0.5f;
		[Tooltip("Wpływ obrotu modelu na odchylenie silników.")]
		public float RotateFact = 0.5f;
		[Tooltip("Wpływ poruszania się w bok na odchylenie silników.")]
		public float StrafeFact = 0.5f;
		[Tooltip("Wpływ patrzenia kamery w osi pionowej na odchylenie silników.")]
		public float VerticalFact = 0.5f;

		protected void UpdateData()
		{
			Vector2 rotData = pc.RotateDataSmooth;

			// Each factor is centred on 0.5, the middle of the engine's angle range; a positive
			// rotData.x lowers the left factor and raises the right one by RotateFact each.
			float engLeftFact = 0.5f + SpeedFact * pc.smoothTrottle - RotateFact * rotData.x + VerticalFact * rotData.y - StrafeFact * Mathf.Abs(pc.SteerDataSmooth.x);
			float engRightFact = 0.5f + SpeedFact * pc.smoothTrottle + RotateFact * rotData.x + VerticalFact * rotData.y - StrafeFact * Mathf.Abs(pc.SteerDataSmooth.x);

			OnEngine_0_ValueChanged(engLeftFact);
			OnEngine_1_ValueChanged(engRightFact);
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
			// Maps factor to angle linearly without clamping: with a range of -1..1, a factor of
			// 0.75 gives 0.5.
			float engine_angle = (engineLeftMaxAngle - engineLeftMinAngle) * value + engineLeftMinAngle;

			engineLeft.localEulerAngles = new Vector3(engine_angle, 0, 0);
		}

		public void OnEngine_1_ValueChanged(float value)
		{
			float engine_angle = (engineRightMaxAngle - engineRightMinAngle) * value + engineRightMinAngle;

			engineRight.localEulerAngles = new Vector3(engine_angle, 0, 0);
		}
	}
}
