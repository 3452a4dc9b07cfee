/*
 * Each frame passes PlayerControler's current speed percentage, clamped to 0..1.4, as power to
 * every jet engine; the controller is looked up once in Start.
 */
using UnityEngine;

namespace PlanetWars.Player
{
	public class PlayerModelBehavior : PlayerBehaviour
	{
		public JetEngineCtrl[] JetEngines;

		protected PlayerControler pc;

		private void Start()
		{
			pc = GetComponent<PlayerControler>();

			if (!pc)
			{
				Debug.LogError("Nie znaleziono skryptu PlayerControler_Fighter");
			}
		}

		protected virtual void Update()
		{
			SetJetsPower(Mathf.Clamp(pc.GetCurrentSpeedPercentage, 0.0f, 1.4f));
		}

		private void SetJetsPower(float pow)
		{
			foreach (var j in JetEngines)
			{
				j.SetPower(pow);
			}
		}
	}
}
