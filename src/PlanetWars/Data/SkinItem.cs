/*
 * Non-consumable asset; NonConsumableItem records it as owned and reports it unavailable
 * afterwards.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "SKIN", menuName = "Shop/Nonconsumable/Skin")]
    public class SkinItem : NonConsumableItem {
	public SkinItem ()
	{
	}


	}
}
