/*
 * Holds the settings for one ad slot as read from JSON, with enums written as their names.
 * WhatAdShow makes one random roll to choose between adType and None.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

namespace ElsaFen.Ads
{
    [System.Serializable]
	public class AdConfiguration
	{
		[JsonConverter(typeof(StringEnumConverter))] public AdConfigurationId tag;
		[JsonConverter(typeof(StringEnumConverter))] public AdType adType;
		public bool prewarm;
		[Range(0, 1)] public float probability;

		public AdType WhatAdShow()
		{
            // With probability 0.3, a roll of 0.25 picks adType and a roll of 0.3 or more gives
            // None.
            return Random.Range(0f, 1f) < probability ? adType : AdType.None;
		}
	}
}
