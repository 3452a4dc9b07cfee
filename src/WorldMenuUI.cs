/*
 * Moves a mission marker and shows the planet name for the current RefsCenter mission, listening
 * for mission changes only while the object is enabled.
 */
using PlanetWars.Data;
using UnityEngine;
using UnityEngine.UI;

public class WorldMenuUI : MonoBehaviour
{

	[SerializeField]
	private Transform		missionIndicator;
	[SerializeField]
	private Text			planetName;

	#region UNITY CALLBACK METHODS

	private void OnEnable()
	{
		RefsCenter.OnCurrentMissionChanged += HandleMissionChange;

		// Applies the current mission at once, so the view is correct as soon as the object is
		// enabled.
		HandleMissionChange(RefsCenter.CurrentMissionIndex);
	}

	private void OnDisable()
	{
		RefsCenter.OnCurrentMissionChanged -= HandleMissionChange;
	}

	#endregion // UNITY CALLBACK METHODS

	#region PRIVATE METHODS

	/// <summary>
	/// The index argument is ignored; the mission and planet are read from RefsCenter.
	/// </summary>
	private void HandleMissionChange( int missionIndex )
	{
		MissionData		mission = RefsCenter.CurrentMission;

		ChangeIndicatorPos(mission);

		if (RefsCenter.CurrentPlanet != null)
		{
			planetName.text = RefsCenter.CurrentPlanet.planetName;
		}
	}

	private void ChangeIndicatorPos( MissionData mission )
	{
		// Only x and y come from the mission; the indicator's existing z is kept.
		Vector3 indicatorPos = missionIndicator.localPosition;

		indicatorPos.x = mission.missionIndicatorPos.x;
		indicatorPos.y = mission.missionIndicatorPos.y;

		missionIndicator.localPosition = indicatorPos;
	}

	#endregion // PRIVATE METHODS

}
