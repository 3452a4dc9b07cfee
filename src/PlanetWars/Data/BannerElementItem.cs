/*
 * Non-consumable shop asset with no behaviour of its own; buying it records productId as owned
 * through NonConsumableItem.
 */
using UnityEngine;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
    [CreateAssetMenu(fileName = "BANNER_ELEMENT", menuName = "Shop/Nonconsumable/Banner Element")]
    public class BannerElementItem : NonConsumableItem
    {
		public BannerElementItem ()
		{
		}


	}
}
