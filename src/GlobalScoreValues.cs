/*
 * Asset of score values per target kind, each defaulting to 10, plus a multiplier defaulting to 1.
 */
using UnityEngine;
using PlanetWars.Ai;

[CreateAssetMenu(menuName = "More/Global Score Values", fileName = "GLOBAL_SCORE_VALUES")]
public class GlobalScoreValues : AdvScriptableObject
{
	public int buildingValue = 10;

	public int turretValue = 10;

	public int mechValue = 10;

	public int tankValue = 10;

	public int aircraftValue = 10;

	[Header("Score Multipler (multipler^tier)")]
	public float multipler = 1f;
}
