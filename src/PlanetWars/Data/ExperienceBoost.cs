/*
 * Timed boost asset; ExpiringItem supplies its purchase, expiry and availability logic.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "EXPERIENCEBOOST", menuName = "Shop/Boosts/Experience Boost")]
    public class ExperienceBoost : ExpiringItem {
	public ExperienceBoost ()
	{
	}

	}
}
