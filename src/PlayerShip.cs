/*
 * Root component of the player ship. It registers itself as the scene's player ship and as an
 * enemy target, and keeps a per-type registry of its PlayerBehaviour components. It computes
 * statistics from the saved levels and tier, and routes damage and self-destruction to
 * PlayerHpManager. Statistics stay cached until statisticsAreDirty is set again.
 */
using System;
using System.Collections.Generic;
using ElsaFen.Serialization;
using PlanetWars.Data;
using PlanetWars.Enemies.Targeting;
using PlanetWars.Player;
using UnityEngine;

public class PlayerShip : MonoBehaviour, IAlly
{
	public int shipID;
	public ShipType shipType;
	[Header("REFERENCES")]

	[Tooltip("Referencja do root modelu do spawnowania mesha w menu")]
	public Transform cameraRoot;
	public Transform shipModelRoot;
	public Transform camLookAtPoint;
	public Transform snapPoint;
	[Space]
	public CameraControler cameraControler;

	public bool ShowDebug;

	private ShipStatistics currentStatistics;
	public ShipStatistics startStatistics;
	public ShipStatistics maxStatistics;

	/// <summary>
	/// One behaviour can appear under several keys, one for each class in its hierarchy.
	/// </summary>
	private Dictionary<Type, PlayerBehaviour> playerBehaviours = new Dictionary<Type, PlayerBehaviour>();

	[HideInInspector]
	public Vector3 PlayerTargettingDir = Vector3.zero;

	[HideInInspector]
	public Vector3 PlayerTargettingStartPos = Vector3.zero;

	public static bool godMode;

	[NonSerialized]
	public bool statisticsAreDirty = true;

	/// <summary>
	/// One entry per tier 0..2; CalculateStatistics reads these as the tier bounds.
	/// </summary>
	public ShipStatistics[] shipTiersStatistics = new ShipStatistics[3];

	public ShipStatistics Statistics
	{
		get
		{
			if (statisticsAreDirty)
			{
				currentStatistics = CalculateStatistics(Data.shipLevels, Data.shipTier);
				statisticsAreDirty = false;
			}

			return currentStatistics;
		}
	}

	public ShipSerializationData Data
	{
		get
		{
			return SerializationSystem.Data.shipData[shipType];
		}
	}

	[Tooltip("Skala odpowiadajaca za wielkosc modelu w menu")]
	[Range(0.1f, 5.0f)]
	public float ShipMeshScale = 1.0f;


	private void Awake()
	{
		RefsCenter.PlayerShip = this;
	}

	private void Start()
	{
		EnemyTargetingSystem.AddEnemyTarget(snapPoint);
	}

	private void Update()
	{
		CalculateTargettingData();
	}

	private void OnDisable()
	{
		if (snapPoint)
		{
			EnemyTargetingSystem.RemoveEnemyTarget((snapPoint) ? snapPoint : transform);
		}
	}

	public void OnDestroy()
	{
		// Saves the serialized data each time this component is destroyed.
		SerializationSystem.SaveData();
	}



	public void AddPlayerBehaviour(PlayerBehaviour playerBehaviour)
	{
		// Registers under the concrete type and each base class up to, but not including,
		// PlayerBehaviour. A PlayerModelBehaviour_Copter is therefore found both by its own type
		// and by PlayerModelBehavior. The first behaviour registered for a type keeps that key.
		for (var type = playerBehaviour.GetType(); type != typeof(PlayerBehaviour); type = type.BaseType)
		{
			if (!playerBehaviours.ContainsKey(type))
			{
				playerBehaviours.Add(type, playerBehaviour);
			}
		}
	}

	public T GetPlayerBehaviour<T>() where T : PlayerBehaviour
	{
		T behaviour = null;

		// Returns null when nothing was registered for exactly T.
		if (playerBehaviours.ContainsKey(typeof(T)))
		{
			behaviour = (T)playerBehaviours[typeof(T)];
		}

		return behaviour;
	}

	public ShipStatistics CalculateStatistics(ShipStatistics levels, int shipTier)
	{
		// Tier 0 keeps startStatistics as set on the component; a tier outside 0..2 leaves both
		// bounds as they were.
		if (shipTier == 0)
		{
			maxStatistics = shipTiersStatistics[0];
		}
		else if (shipTier == 1)
		{
			startStatistics = shipTiersStatistics[0];
			maxStatistics = shipTiersStatistics[1];
		}
		else if (shipTier == 2)
		{
			startStatistics = shipTiersStatistics[1];
			maxStatistics = shipTiersStatistics[2];
		}

		var tierMin = startStatistics * DataCenter.coreData.Get.fractions.ShipStatsBonus;
		// Levels interpolate in fifths from the bonus-scaled tier minimum toward maxStatistics:
		// for a value with tierMin 100 and max 200, level 2 gives 100 + 100 / 5 * 2 = 140.
		return tierMin + (maxStatistics - tierMin) / 5.0f * levels;
	}

	private void CalculateTargettingData()
	{
		// With no main camera in the scene, the targeting values keep their last results.
		if (Camera.main == null)
		{
			return;
		}

		PlayerTargettingDir = (camLookAtPoint.position - cameraControler.GetComponent<Camera>().transform.position).normalized;
		PlayerTargettingStartPos = cameraControler.GetComponent<Camera>().transform.position;
	}

	public void DealDamage(Vector3 hitPoint, float dmg, Vector3 hitDir)
	{
		// godMode is static, so it blocks damage to any player ship.
		if (!godMode)
		{
			GetPlayerBehaviour<PlayerHpManager>().Hit(dmg, hitPoint, hitDir);
		}
	}

	public void ExplodePlayer()
	{
		// Passes false, so the death sequence loads the main menu instead of reporting a failed
		// mission.
		GetPlayerBehaviour<PlayerHpManager>().PlayerDead(false);
	}

}
