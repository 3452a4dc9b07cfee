/*
 * Configures one side objective and, in Start, builds the child executor that tracks its progress
 * for the chosen objectiveType. Each executor gets a back-reference through Init, writes its
 * progress (count, maxCount, percent) onto this component, and finishes through
 * ObjectiveCompletedInThisGame, which sets isCompleted and raises the static
 * OnSideObjectiveCompleted event. connectedObjective holds the executor so SideObjectiveObject and
 * take-over handling can reach it. The keep-ally-life-above type waits for the player spawn event
 * before creating its executor.
 */
using PlanetWars.Enemies;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PlanetWars.ObjectiveSystem.SideObjectives
{
	[RequireComponent(typeof(SideObjectiveEvent))]
	public class SideObjective : ObjectiveBase
	{
		[HideInInspector] public int index;
		public bool isCompleted { get; set; }
		[HideInInspector] public int objectiveId;
		[HideInInspector] public string objectiveName;
		[HideInInspector] public int scoreValue;
		[HideInInspector] public ESideObjectiveType objectiveType;
		[HideInInspector, SerializeField] public EDestroyObjectType destroyObjectType;

		[HideInInspector] public Ally ally;
		[HideInInspector] public bool isPlayer;
		[HideInInspector] public int objectsCount;
		[HideInInspector] public int gatherCount;
		[HideInInspector] public int destroyObjectsCount;
		[HideInInspector] public int destroyEnemiesCount;
		[HideInInspector] public int allyLifeAboveValue;

		[HideInInspector] public InventoryItem inventoryItem;

		public bool isCompletedInThisGame { get; set; }

		[HideInInspector] public int count;
		[HideInInspector] public int maxCount;
		[HideInInspector] public float percent;
		public List<GameObject> objectsList = new List<GameObject>();
		[HideInInspector] public List<SideObjectiveObject> sideObjectiveObjectList = new List<SideObjectiveObject>();

		/// <summary>
		/// Starts as an empty delegate, so Invoke needs no null check even with no listeners.
		/// </summary>
		public static Action<SideObjective, string> OnSideObjectiveCompleted = delegate ( SideObjective a, string b ) { };

		/// <summary>
		/// One shared instance returned by every RequestObjectiveDescription call; callers see
		/// later updates through it.
		/// </summary>
		private SideObjectiveDescription sideObjectiveDescription = new SideObjectiveDescription(false, string.Empty);

		/// <summary>
		/// Always refreshes isCompleted, but rewrites the text only for the destroy-all type, e.g.
		/// count 3, maxCount 5 and name Towers give "3/5 Towers"; other types keep whatever text it
		/// last held, initially empty.
		/// </summary>
		public SideObjectiveDescription RequestObjectiveDescription ()
		{
			sideObjectiveDescription.isCompleted = isCompleted;

			if ( objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL )
			{
				sideObjectiveDescription.description = count + "/" + maxCount + " " + objectiveName;
			}
			return sideObjectiveDescription;
		}

		void Start ()
		{
			// This check stands apart from the chain below; since objectiveType has one value, at
			// most one branch builds an executor.
			if ( objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_DESTROY_ALL )
			{
				GameObject sideObjectiveDestroyAllObj = new GameObject();
				sideObjectiveDestroyAllObj.name = "SideObjectiveDestroyAll_obj";
				sideObjectiveDestroyAllObj.transform.SetParent( transform );
				SideObjectiveDestroyAll sideObjectiveDestroyAll = sideObjectiveDestroyAllObj.AddComponent<SideObjectiveDestroyAll>();
				connectedObjective = sideObjectiveDestroyAll;
				sideObjectiveDestroyAll.Init( this );
			}
			
			if ( objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_GATHER_ALL )
			{
				GameObject sideObjectiveGatherAllObj = new GameObject();
				sideObjectiveGatherAllObj.name = "SideObjectiveGatherAll_obj";
				sideObjectiveGatherAllObj.transform.SetParent( transform );
				SideObjectiveGatherAll sideObjectiveGatherAll = sideObjectiveGatherAllObj.AddComponent<SideObjectiveGatherAll>();
				connectedObjective = sideObjectiveGatherAll;
				sideObjectiveGatherAll.Init( this );

				// Init has already read gatherCount, so the list is emptied here and reused to
				// hold the items collected so far.
				objectsList = new List<GameObject>();
			}
			else if ( objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_HOLD_TO_ACTION )
			{
				// The objective's SideObjectiveObject children are moved under the new executor
				// object so the executor's own Start finds them with GetComponentsInChildren.
				SideObjectiveObject[] sideObjectiveObject = GetComponentsInChildren<SideObjectiveObject>();
				GameObject sideObjectiveHoldToActionObj = new GameObject();
				sideObjectiveHoldToActionObj.transform.SetParent( this.transform );

				foreach ( var item in sideObjectiveObject )
				{
					item.transform.SetParent( sideObjectiveHoldToActionObj.transform );
				}

				sideObjectiveHoldToActionObj.name = "SideObjectiveHoldToAction";
				SideObjectiveHoldToAction sideObjectiveHoldToAction = sideObjectiveHoldToActionObj.AddComponent<SideObjectiveHoldToAction>();
				connectedObjective = sideObjectiveHoldToAction;
				// time, inherited from ObjectiveBase, is also what the executor compares stayTime
				// against.
				sideObjectiveHoldToAction.Init( this, time );
			}
			else if ( objectiveType == ESideObjectiveType.OBJECTIVE_TYPE_STAY_INSIDE )
			{
				GameObject sideObjectiveStayInsideObj = new GameObject();
				sideObjectiveStayInsideObj.name = "SideObjectiveStayInside_obj";
				sideObjectiveStayInsideObj.transform.SetParent( transform );
				sideObjectiveStayInsideObj.transform.localPosition = Vector3.zero;
				SideObjectiveStayInside sideObjectiveStayInside = sideObjectiveStayInsideObj.AddComponent<SideObjectiveStayInside>();
				connectedObjective = sideObjectiveStayInside;
				sideObjectiveStayInside.Init( this );
				// The BoxCollider is moved onto the executor object so its trigger callbacks reach
				// SideObjectiveStayInside; only its size and the trigger flag are carried over,
				// and the original is destroyed.
				var trigger = GetComponent<BoxCollider>();
				var move = sideObjectiveStayInsideObj.AddComponent<BoxCollider>();
				move.size = trigger.size;
				move.isTrigger = true;
				Destroy(trigger);
			}
			else if ( objectiveType == ESideObjectiveType.OBJECTIVE_DESTROY_N_OBJECTS_OF_TYPE )
			{
				GameObject sideObjectiveDestroyObjectsOfTypeObj = new GameObject();
				sideObjectiveDestroyObjectsOfTypeObj.name = "SideObjectiveDestroyObjectsOfType";
				sideObjectiveDestroyObjectsOfTypeObj.transform.SetParent( transform );
				SideObjectiveDestroyObjectType sideObjectiveDestroyObjectType = sideObjectiveDestroyObjectsOfTypeObj.AddComponent<SideObjectiveDestroyObjectType>();
				connectedObjective = sideObjectiveDestroyObjectType;
				sideObjectiveDestroyObjectType.Init( this );
			}
			else if ( objectiveType == ESideObjectiveType.OBJECTIVE_DESTROY_N_ENEMIES )
			{
				GameObject sideObjectiveDestroyEnemiesObj = new GameObject();
				sideObjectiveDestroyEnemiesObj.name = "SideObjectiveDestroyEnemies";
				sideObjectiveDestroyEnemiesObj.transform.SetParent( transform );
				SideObjectiveDestroyEnemies sideObjectiveDestroyEnemies = sideObjectiveDestroyEnemiesObj.AddComponent<SideObjectiveDestroyEnemies>();
				connectedObjective = sideObjectiveDestroyEnemies;
				sideObjectiveDestroyEnemies.Init( this );
			}
			else if ( objectiveType == ESideObjectiveType.OBJECTIVE_KEEP_ALLY_LIFE_ABOVE )
			{
				// Deferred because the executor's Init reads the player ship's HP; each raise of
				// the spawn event adds another executor child.
				LevelManager.OnPlayerSpawned += HandleOnPlayerSpawned;
			}
		}

		void OnDestroy ()
		{
			// Unsubscribing is harmless for types that never subscribed.
			LevelManager.OnPlayerSpawned -= HandleOnPlayerSpawned;
		}

		void HandleOnPlayerSpawned ()
		{
			GameObject sideObjectiveKeepAllyLifeAboveObj = new GameObject();
			sideObjectiveKeepAllyLifeAboveObj.name = "SideObjectiveKeepAllyLifrAbove";
			sideObjectiveKeepAllyLifeAboveObj.transform.SetParent( transform );
			SideObjectiveKeepAllyLifeAbove sideObjectiveKeepAllyLifeAbove = sideObjectiveKeepAllyLifeAboveObj.AddComponent<SideObjectiveKeepAllyLifeAbove>();
			connectedObjective = sideObjectiveKeepAllyLifeAbove;
			sideObjectiveKeepAllyLifeAbove.Init( this );
		}

		/// <summary>
		/// Only valid for the hold-to-action type; with any other executor in connectedObjective
		/// the cast throws InvalidCastException.
		/// </summary>
		public override void TakeOverObjective ()
		{
			( (SideObjectiveHoldToAction)connectedObjective ).TakeOverObjective();
		}

		public void ObjectiveCompleted ()
		{
			isCompleted = true;
			OnSideObjectiveCompleted.Invoke( this, objectiveName );
		}

		public void ObjectiveCompletedInThisGame()
		{
			// isCompletedInThisGame is raised only on the first completion; if isCompleted was
			// already true it is left as is, but ObjectiveCompleted still runs and re-raises the
			// event.
			if (isCompleted == false){
				isCompletedInThisGame = true;
			}
			ObjectiveCompleted();
		}
	}

	/// <summary>
	/// Mutable pair of completion flag and display text handed out by RequestObjectiveDescription.
	/// </summary>
	public class SideObjectiveDescription
	{
		public bool isCompleted;
		public string description;

		public SideObjectiveDescription ( bool isCompleted, string description )
		{
			this.isCompleted = isCompleted;
			this.description = description;
		}
	}
}
