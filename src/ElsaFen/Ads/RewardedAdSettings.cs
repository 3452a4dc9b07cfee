/*
 * Pairs a reward with the interval, in seconds, between these rewarded ads.
 */
using PlanetWars.Data.Rewards;
using UnityEngine;

namespace ElsaFen.Ads
{
	[System.Serializable]
	public class RewardedAdSettings
	{
		[Tooltip("In seconds")]
		public int adInterval;
		public RewardElement reward;
	}
}
