/*
 * Animates a copter-style model from PlayerControler input. Each frame it runs the base jet update
 * first. Once the game has begun and is not paused, it turns throttle, rotation, vertical look and
 * strafe into factors centred on 0.5, then maps them onto fin and engine tilt angles and rotor
 * spin speeds. A tutorial rocket action freezes this animation.
 */
using PlanetWars;
using PlanetWars.Tutorial;
using UnityEngine;

namespace PlanetWars.Player
{
	public class PlayerModelBehaviour_Copter : PlayerModelBehavior
	{
		public Transform finCross;
		public Transform finLeft;
		public Transform finRight;
		public Transform engineLeft;
		public Transform engineRight;
		public Transform rotorLeft;
		/// <summary>
		/// Rotor speeds are in degrees per second; the OnRotor callbacks set them and Update
		/// applies them.
		/// </summary>
		private float leftRotorSpeed = 0.0f;
		public Transform rotorRight;
		private float rightRotorSpeed = 0.0f;

		public float finCrossMaxAngle = 1.0f;
		public float finCrossMinAngle = -1.0f;
		public float finLeftRightMaxAngle = 1.0f;
		public float finLeftRightMinAngle = -1.0f;
		public float engineLeftMaxAngle = 1.0f;
		public float engineLeftMinAngle = -1.0f;
		public float engineRightMaxAngle = 1.0f;
		public float engineRightMinAngle = -1.0f;
		public float rotorLeftMaxSpeed = 100.0f;
		public float rotorRightMaxSpeed = 100.0f;

		[Header("Engine Rotation Factors")]
		[Tooltip("Wpływ prędkości na odchylenie silników.")]
		public float SpeedFact = 0.5f;
		[Tooltip("Wpływ obrotu modelu na odchylenie silników.")]
		public float RotateFact = 0.5f;
		[Tooltip("Wpływ poruszania się w bok na odchylenie silników.")]
		public float StrafeFact = 0.5f;
		[Tooltip("Wpływ patrzenia kamery w osi pionowej na odchylenie silników.")]
		public float VerticalFact = 0.5f;

		private float FinVertFact = 0.5f;
		private float FinHorizFact = 0.5f;

		/// <summary>
		/// Private and set only by HandleOnRunRocketAction; nothing in this class clears it, so
		/// after the rocket action the fins and rotors stay still.
		/// </summary>
		private bool isControllsDisabled = false;

		void OnEnable()
		{
			TutorialManager.OnRunRocketAction += HandleOnRunRocketAction;
		}

		void OnDisable()
		{
			TutorialManager.OnRunRocketAction -= HandleOnRunRocketAction;
		}

		void HandleOnRunRocketAction()
		{
			isControllsDisabled = true;
		}

		protected void UpdateData()
		{
			Vector2 rotData = pc.RotateDataSmooth;

			// Lerp clamps its t, so the rotors spin between half and full max speed: throttle 0
			// with a max of 100 gives 50 degrees per second.
			float rotorsSpeed = Mathf.Lerp(0.5f, 1.0f, Mathf.Abs(pc.smoothTrottle));

			OnRotor_0_ValueChanged(rotorsSpeed);
			OnRotor_1_ValueChanged(rotorsSpeed);


			// A factor of 0.5 is the middle of an engine's angle range. Throttle and vertical look
			// add to both engines, rotation tilts them in opposite directions, and strafing either
			// way subtracts from both. With every Fact at 0.5 and only throttle 1, both factors
			// are 1.0, which is the max angle.
			float engLeftFact = 0.5f + SpeedFact * pc.smoothTrottle - RotateFact * rotData.x + VerticalFact * rotData.y - StrafeFact * Mathf.Abs(pc.SteerDataSmooth.x);
			float engRightFact = 0.5f + SpeedFact * pc.smoothTrottle + RotateFact * rotData.x + VerticalFact * rotData.y - StrafeFact * Mathf.Abs(pc.SteerDataSmooth.x);

			OnEngine_0_ValueChanged(engLeftFact);
			OnEngine_1_ValueChanged(engRightFact);

			// The pitch from vertical look is multiplied by throttle, so at zero throttle the
			// cross fin sits at its middle angle; both side fins share one factor.
			float finCrossFact = 0.5f + FinVertFact * rotData.y * pc.smoothTrottle;
			float finLeftFact = 0.5f + FinHorizFact * rotData.x;

			OnFinCrossValueChanged(finCrossFact);

			OnFinLeftValueChanged(finLeftFact);
			OnFinRightValueChanged(finLeftFact);
		}

		protected override void Update()
		{
			// The base jet update runs before the game-state checks, so the jets still update
			// while paused or before the game begins.
			base.Update();

			if (LevelManager.Instance == null || !LevelManager.Instance.hasGameBegan)
			{
				return;
			}

			if (LevelManager.Instance.isGamePaused || isControllsDisabled)
			{
				return;
			}

			UpdateData();

			if(rotorLeft)
			rotorLeft.Rotate(Vector3.up, leftRotorSpeed * Time.deltaTime, Space.Self);
			if(rotorRight)
			rotorRight.Rotate(Vector3.up, rightRotorSpeed * Time.deltaTime, Space.Self);
		}

		public void OnFinLeftValueChanged(float value)
		{
			// Linear map from factor to angle with no clamp: with a range of -1..1, a factor of
			// 0.5 gives 0, 1 gives 1, and 1.5 gives 2, past the max.
			float fin_angle = (finLeftRightMaxAngle - finLeftRightMinAngle) * value + finLeftRightMinAngle;
			finLeft.localEulerAngles = new Vector3(0, fin_angle, 0);
		}

		public void OnFinRightValueChanged(float value)
		{
			float fin_angle = (finLeftRightMaxAngle - finLeftRightMinAngle) * value + finLeftRightMinAngle;
			finRight.localEulerAngles = new Vector3(0, fin_angle, 0);
		}

		public void OnFinCrossValueChanged(float value)
		{
			float fin_angle = (finCrossMaxAngle - finCrossMinAngle) * value + finCrossMinAngle;
			finCross.localEulerAngles = new Vector3(fin_angle, 0, 0);
		}

		public void OnEngine_0_ValueChanged(float value)
		{
			float engine_angle = (engineLeftMaxAngle - engineLeftMinAngle) * value + engineLeftMinAngle;

			// A missing engine transform is skipped.
			if (engineLeft)
			{
				engineLeft.localEulerAngles = new Vector3(engine_angle, 0, 0);
			}
		}

		public void OnEngine_1_ValueChanged(float value)
		{
			float engine_angle = (engineRightMaxAngle - engineRightMinAngle) * value + engineRightMinAngle;

			if (engineRight)
			{
				engineRight.localEulerAngles = new Vector3(engine_angle, 0, 0);
			}
		}

		public void OnRotor_0_ValueChanged(float value)
		{
			leftRotorSpeed = rotorLeftMaxSpeed * value;
		}

		public void OnRotor_1_ValueChanged(float value)
		{
			rightRotorSpeed = rotorRightMaxSpeed * value;
		}
	}
}
