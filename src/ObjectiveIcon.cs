/*
 * Keeps a world-space objective marker on a target and, in play mode, turns it toward the main
 * camera and grows it with distance. Each LateUpdate first resolves the transform to follow (a
 * destructible's snap point when it asks for one), then moves the icon there every frame.
 * Rotation, scale and gradient intensity refresh only every fifth frame. In edit mode it only
 * re-applies the icon height and gradient scale from height.
 */
using PlanetWars.ObjectiveSystem.SideObjectives;
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using PlanetWars.GameCore;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class ObjectiveIcon : MonoBehaviour
{
	private Transform m_player;

	/// <summary>
	/// Lazily caches the main camera transform from GameManager; stays null until a camera exists.
	/// </summary>
	private Transform player
	{
		get
		{
			if (m_player == null && SelfCreatedSingleton<GameManager>.Instance.GetMainCamera != null)
				m_player = SelfCreatedSingleton<GameManager>.Instance.GetMainCamera.transform;
			return m_player;
		}
	}

	private Material gradientMat;

	public GameObject gradient;
	public EObjectiveType objectiveType;
	public GameObject Icon;
	public GameObject gradientRoot;
	Vector3 IconStartScale;

	void Start()
	{
		this.CalculateHeight();
		globalData = Resources.Load("DATA/OBJECTIVE_GLOBAL_DATA", typeof(ObjectiveGlobalData)) as ObjectiveGlobalData;
		if (globalData == null)
		{
			UnityEngine.Debug.LogError("OBJECTIVE_GLOBAL_DATA Not found!");
		}

		IconStartScale = Icon.transform.localScale;

		// Edit mode stops here, leaving gradientMat null.
		if (!Application.isPlaying) return;

		if(gradient!=null)
		{
			gradientMat = gradient.GetComponent<SpriteRenderer>().material;
		}
	}
	public float height = 10;

	private float time = 0;

	public Transform transformToFollow;
	private Transform newTransformToFollow;

	void LateUpdate()
	{
		// The follow target is resolved once; until it exists, each frame only retries this.
		if (!newTransformToFollow)
		{
			newTransformToFollow = GetNewTransformToFollow;
			return;
		}
		if (!Application.isPlaying)
		{
			this.CalculateHeight();
			return;
		}
		UpdatePosition();
		if (player == null || !shouldUpdate() || transformToFollow == null) return;
		UpdateRotation();
		UpdateScaleAndGradientByDistance();
		
	}

	void UpdatePosition()
	{
		transform.position = newTransformToFollow.position;
	}
	void UpdateRotation()
	{
		transform.LookAt(player);
		// Keeps only the yaw, turned 180 degrees, so the icon stays upright.
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + 180, 0);
	}
	ObjectiveGlobalData globalData;

	void UpdateScaleAndGradientByDistance()
	{
		float dist = (player.transform.position - transform.position).sqrMagnitude;
		// Squared distance scaled down: 200 units gives 40000 × 0.0000005 = 0.02 added to each
		// axis, and intensity 0.02 × 7 = 0.14, which reaches its 0.5 cap from about 378 units.
		dist = dist * 0.0000005f;
		Icon.transform.localScale = new Vector3(dist, dist, dist) + IconStartScale;

		if (gradientMat != null)
		{
			gradientMat.SetFloat("_Intensity", Mathf.Clamp(dist * 7, 0, 0.5f));
		}
	}

	void CalculateHeight()
	{

		if (Icon == null || gradientRoot == null) return;
		float newTowerHeight = height;
		Icon.transform.localPosition = new Vector3(Icon.transform.localPosition.x, newTowerHeight, Icon.transform.localPosition.z);
		// Gradient Y scale follows height: 10 gives 10 / 0.7 × 0.001 ≈ 0.0143.
		float newGradY = ((height / 0.7f) * 0.001f);

		gradientRoot.transform.localScale = new Vector3(gradientRoot.transform.localScale.x, newGradY, gradientRoot.transform.localScale.z);
	}
	int updatePerFrame = 5;

	Transform GetNewTransformToFollow
	{
		get
		{
			if (!transformToFollow) return null;
			PlanetWars.Enemies.DestructibleObject destructibleObject = transformToFollow.GetComponent<PlanetWars.Enemies.DestructibleObject>();
			if (!destructibleObject) return transformToFollow;
			if (destructibleObject.attachIconToSnapPoint) return destructibleObject.EnemySnapPoint;
			else return transformToFollow;
		}
	}

	int currFrame;
	private bool shouldUpdate()
	{
		currFrame++;
		if (currFrame < updatePerFrame)
			return false;
		currFrame = 0;
		return true;
	}
}
