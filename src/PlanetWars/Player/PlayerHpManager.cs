/*
 * Tracks the player ship's hit points and shield, takes incoming damage from the shield first,
 * regenerates the shield after a quiet period, and runs the death sequence. Awake sets the current
 * and maximum values from the ship statistics. Hits and bonuses change those values and report
 * percentages through the static events, and Hit calls PlayerDead once HP reaches 0. PlayerDead
 * starts two coroutines that run side by side on unscaled time. One slows time, swings the camera,
 * then ends the mission or loads the main menu; the other shows the explosion and throws the
 * debris. Immortality comes from the timed respawn shield or, permanently, from finished
 * objectives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlanetWars;
using PlanetWars.Abilities;
using PlanetWars.Analytics;
using PlanetWars.Data;
using PlanetWars.Enemies;
using PlanetWars.LoadingScreen;
using PlanetWars.Player;
using PlanetWars.Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PlanetWars.Player
{
	[RequireComponent(typeof(DestroyMe))]
	public class PlayerHpManager : PlayerBehaviour
	{
		public GameObject Explosion;
		public GameObject[] ExplosionDebris;

		/// <summary>
		/// The static events start as empty lambdas, so they can be invoked without a null check
		/// even when nobody has subscribed.
		/// </summary>
		public static Action OnPlayerDead = () => { };

		public static Action OnPlayerHit = () => { };

		public static Action OnPlayerSpawned = () => { };

		public static Action<float> OnPlayerHpChanged = a => { };

		public static Action<float> OnPlayerShieldChanged = a => { };

		public static Action<float> OnPlayerHitPlayground = a => { };

		[Header("Hp")]
		public float currentHP;
		
		[Header("Shield")]
		public float currentShieldHP;
		public float shieldRegenPerSecond;
		public float timeAfterDamageToRegenShield;	
		/// <summary>
		/// Starts at 0, so shield regen begins as soon as Time.time passes
		/// timeAfterDamageToRegenShield; each non-immortal hit outside the playground resets it.
		/// </summary>
		private float lastDamageTime;
		private float maxHP;
		private float maxShieldHP;

		public bool isPlayerDead;

		public delegate void onAlarmEnable(bool shouldEnable);

		public static onAlarmEnable OnAlarmEnable;

		public static IntelligentEnemy lastEnemy;

		public static Transform lastArrowDestination;

		public static GameObject arrow3d;

		[Header("Explosion")]
		public float power = 100.0f;

		public float radius = 10.0f;

		public float upwardsModifier = 10.0f;

		public bool isImmortal;

		public GameObject respawnShield;

		private bool objectivesFinished;

		/// <summary>
		/// Set only when LoadingScreen reports a loaded scene; until then it is null, so Hit takes
		/// the normal damage path rather than the playground branch.
		/// </summary>
		private string currentSceneName;

		protected override void Awake()
		{
			base.Awake();

			// The artifact multipliers raise the maximums, which regen, hits and AddBonusHp clamp
			// to.
			float increaseHpMultiplier = 1 + ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Ea);
			float increaseShieldMultiplier = 1 + ArtifactsController.GetArtifactsStatisticMultiplier(ArtifactNames.Gawirond);

			currentHP = maxHP = playerShip.Statistics.health * increaseHpMultiplier;
			currentShieldHP = maxShieldHP = playerShip.Statistics.shield * increaseShieldMultiplier;
			OnPlayerSpawned();
		}

		private void OnEnable()
		{
			Game_UI.OnPlayerRespawn += HandleOnPlayerRespawn;
			ObjectiveManager.OnObjectivesFinished += HandleOnObjectivesFinished;
		}

		private void OnDisable()
		{
			Game_UI.OnPlayerRespawn -= HandleOnPlayerRespawn;
			ObjectiveManager.OnObjectivesFinished -= HandleOnObjectivesFinished;
		}

		void Update()
		{

			// Regen waits for timeAfterDamageToRegenShield seconds of game time after the last
			// damaging hit: a hit at 10 s with a 3 s delay resumes regen after 13 s.
			if (Time.time > lastDamageTime + timeAfterDamageToRegenShield)
			{
				currentShieldHP = currentShieldHP + (shieldRegenPerSecond * Time.deltaTime);
				// The clamp keeps the shield in 0..its maximum, so a full shield still fires
				// OnPlayerShieldChanged every frame.
				currentShieldHP = Mathf.Clamp(currentShieldHP, 0, maxShieldHP);

				OnPlayerShieldChanged(GetShieldPercent);
			}
		}

		protected virtual void Start()
		{
			LoadingScreen.LoadingScreen.OnSceneLoaded += ProcessTutorial;
			OnPlayerHpChanged(GetHpPercent);
		}

		void OnDestroy()
		{
			LoadingScreen.LoadingScreen.OnSceneLoaded -= ProcessTutorial;
		}

		void ProcessTutorial()
		{
			currentSceneName = SceneManager.GetActiveScene().name;
			
			if (currentSceneName == "Deris_tutorial")
			{
				StartCoroutine(DisableArrow3D());
			}
		}

		/// <summary>
		/// Polls every 0.1 s of scaled time until an Arrow3D exists in the scene, then keeps it in
		/// the static arrow3d and hides it.
		/// </summary>
		private IEnumerator DisableArrow3D()
		{
			while (!FindObjectOfType<Arrow3D>())
			{
				yield return new WaitForSeconds(0.1f);
			}

			arrow3d = FindObjectOfType<Arrow3D>().gameObject;
			arrow3d.SetActive(false);
		}

		public int GetHpPercent
		{
			get
			{
				// The integer cast truncates: 149 of 150 HP is 99.33, reported as 99.
				return (int) ((currentHP / maxHP) * 100);
			}

		}

		public float GetHpValueFromPercent(int percent)
		{
			// Scales the ship's base health statistic, without the artifact multiplier: with
			// health 200, 25 percent gives 50.
			return playerShip.Statistics.health * percent / 100f;
		}

		public int GetShieldPercent
		{
			get
			{
				return (int)((currentShieldHP / maxShieldHP) * 100);
			}
		}

		public float GetShieldValueFromPercent(int percent)
		{
			return playerShip.Statistics.shield * percent / 100f;
		}


		public void KillPlayer()
		{
			// Goes through Hit, so immortality, the playground branch and the tutorial's HP
			// protection all apply to it as well.
			Hit(9999999, new Vector3(0, 0, 0), new Vector3(0, 0, 0));
		}

		public void AddBonusHp(int percent)
		{
			this.currentHP = currentHP + GetHpValueFromPercent(percent);

			if (currentHP > maxHP)
			{
				currentHP = maxHP;
			}

			OnPlayerHpChanged(GetHpPercent);
		}

		public void AddBonusShield()
		{
			isImmortal = true;
			respawnShield.SetActive(true);
			// Immortality lasts 5 s of scaled time, then MakeMortal hides the shield again.
			StartCoroutine(MakeMortal(5.0f));
		}

		public void Hit(float damage, Vector3 hitPos, Vector3 hitDir)
		{

			if (isImmortal)
			{
				UI_HitEffect.OnPlayerHit(hitDir);
			}
			else if (!isImmortal && currentSceneName != "playground")
			{
				lastDamageTime = Time.time;

				OnPlayerHit();

				if (currentShieldHP > 0)
				{
					currentShieldHP = currentShieldHP - damage;

					currentShieldHP = Mathf.Clamp(currentShieldHP, 0, maxShieldHP);

					OnPlayerShieldChanged(GetShieldPercent);
				}
	            
				HitEffectNew.OnPlayerHit(hitPos, hitDir);

				// Checked after the shield update, so the hit that empties the shield also takes
				// its full damage from HP: shield 10 and damage 30 leaves shield 0 and removes 30
				// HP. In the tutorial scene HP is never reduced.
				if (currentShieldHP <= 0 && currentSceneName != "Deris_tutorial")
				{
					currentHP = currentHP - damage;
					currentHP = Mathf.Clamp(currentHP, 0, maxHP);

					OnPlayerHpChanged(GetHpPercent);

					// isPlayerDead keeps later hits at 0 HP from starting the death sequence a
					// second time.
					if (currentHP == 0 && !isPlayerDead)
					{
						PlayerDead(true);
					}
				}
			}
			else if (!isImmortal && currentSceneName == "playground")
			{
				OnPlayerHitPlayground(damage);
			}
		}

		public void PlayerDead(bool missionFailed)
		{
			// The camera and model rotations are stored on LevelManager before DestroyPlayerAnim
			// starts moving the camera.
			LevelManager.lastCamRot = RefsCenter.PlayerShip.cameraRoot.rotation;
			LevelManager.lastModelRot = RefsCenter.PlayerShip.shipModelRoot.rotation;

			OnPlayerDead();
			isPlayerDead = true;

			PlayerData.Data.deaths++;

			AnalyticsWrapper.LogEvent("playerDead", new Dictionary<string, object>{
				{"level", SceneManager.GetActiveScene().name},
				{"enemy", lastEnemy != null ? lastEnemy.ToString() : string.Empty}
			});

			StartCoroutine(DestroyPlayerAnim(missionFailed));
			StartCoroutine(startExplosion());
		}

		IEnumerator DestroyPlayerAnim(bool missionFailed)
		{
			// Controllers are disabled and the model root's colliders are removed, so input, the
			// camera rig and further collisions stop acting during the death animation.
			var cc = GetComponentInChildren<CameraControler>();
			cc.enabled = false;

			var cao = GetComponentInChildren<CameraAvoidingObstacles>();
			cao.enabled = false;

			var pc = GetComponent<PlayerControler>();
			pc.enabled = false;

			var rootColliders = pc.ShipModelRoot.GetComponents<Collider>();

			var ps = GetComponent<PlayerShip>();
			ps.enabled = false;

			foreach (var c in rootColliders)
			{
				Destroy(c);
			}

			var destroyPos = cc.destroyOffset;
			var timeScaleProgress = 0.0f;

			// Uses unscaled delta time so the slowed timeScale does not slow the camera move; the
			// loop ends once the camera is within 1 unit of destroyOffset.
			while (Vector3.Distance(cc.transform.localPosition, destroyPos) > 1.0f)
			{
				cc.transform.localPosition = Vector3.Lerp(cc.transform.localPosition, destroyPos, 3.0f * Time.unscaledDeltaTime);
				cc.transform.LookAt(pc.transform);

				timeScaleProgress += Time.unscaledDeltaTime * 1.5f;
				timeScaleProgress = Mathf.Clamp(timeScaleProgress, 0, 1);

				// timeScale ramps from 0.7 to 0.2 over about 0.67 s of real time, because progress
				// grows by 1.5 per second. fixedDeltaTime scales with it, so 0.02 × 0.2 = 0.004
				// and physics steps stay in proportion.
				Time.timeScale = Mathf.Lerp(0.7f, 0.2f, timeScaleProgress);
				Time.fixedDeltaTime = .02f * Time.timeScale;
				yield return new WaitForEndOfFrame();
			}

			LevelManager.Instance.Pause();

			// True reports a failed mission through ObjectiveManager; false, as passed by
			// ExplodePlayer, loads the main menu after 0.5 s of real time.
			if (missionFailed)
			{
				ObjectiveManager.OnMissionEnd(false);
			}
			else
			{
				StartCoroutine(LoadMainMenu());
			}
		}

		private System.Collections.IEnumerator LoadMainMenu()
		{
			yield return new WaitForSecondsRealtime(0.5f);
			LoadingScreen.LoadingScreen.LoadScene("MainMenu", false, SceneType.SCENE_TYPE_MENU);
		}

		void ObjectDestroyed()
		{
			var destr = GetComponent<DestroyMe>();
			if (destr)
			{
				destr.OnDestroyMe();
			}
			else
			{
				Destroy(this.gameObject);
			}
		}

		private IEnumerator startExplosion()
		{
			// Read before the delays, this position becomes the centre of the explosion force on
			// the debris.
			var dest = Explosion.transform.position;

			// Real-time waits, so the slowed timeScale does not stretch them.
			yield return new WaitForSecondsRealtime(.2f);

			Explosion.SetActive (true);

			yield return new WaitForSecondsRealtime(.3f);

			if(ExplosionDebris!=null)
			{
				for (var i = 0; i < ExplosionDebris.Length; i++) 
				{
					// Detached from the ship so the debris falls on its own; HandleOnPlayerRespawn
					// later destroys it.
					ExplosionDebris [i].transform.SetParent (null);
					ExplosionDebris [i].AddComponent<BoxCollider> ();
					// Only pieces without a Rigidbody get the explosion force; pieces that already
					// have one receive only the collider.
					if(ExplosionDebris[i].GetComponent<Rigidbody>() == null)
					{
						var rb = ExplosionDebris [i].AddComponent<Rigidbody> ();
						rb.AddExplosionForce (power, dest, radius, upwardsModifier);
					}

				}
			}



		}

		private void HandleOnObjectivesFinished()
		{
			objectivesFinished = true;
			// Makes the player permanently immune; MakeMortal checks objectivesFinished, so a
			// running respawn-shield timer does not undo this.
			isImmortal = true;
		}

		public void HandleOnPlayerRespawn()
		{
			// Null entries are skipped, including debris that has already been destroyed.
			if (ExplosionDebris != null)
			{
				foreach (var debri in ExplosionDebris)
				{
					if (debri != null)
					{
						Destroy(debri);
					}
				}
			}
		}

		public IEnumerator MakeMortal(float duration)
		{
			yield return new WaitForSeconds(duration);
			respawnShield.SetActive(false);
			if (!objectivesFinished)
			{
				isImmortal = false;
			}
		}
	}
}
