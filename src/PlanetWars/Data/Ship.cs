/*
 * Non-consumable ship item. Buy raises OnShipBought with shipId before NonConsumableItem records
 * ownership and charges, so listeners run before the ship counts as owned.
 */
using UnityEngine;
using System;
using PlanetWars.Data;
using ElsaFen.Serialization;

namespace PlanetWars.Data
{
	[CreateAssetMenu(fileName = "SHIP", menuName = "Shop/Nonconsumable/Ship")]
	public class Ship : NonConsumableItem
	{
		public static Action<int> OnShipBought = delegate
		{

		};

		public int shipId;

		public Ship ()
		{
		}

		public override void Buy (BuyType buyType)
		{
OnShipBought(shipId);
			base.Buy (buyType);
		}
	}
}
